/*
 * Holds one double amount for each charge category, with the property names kept as they stand,
 * for binding in the views. Each setter stores its value and raises its notification on every
 * assignment, even for an unchanged value. Nothing here sums or cross-checks the categories.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.ViewModels;
using System.Windows;

namespace OralSystem.Models
{
    public class ChargeTypeModel : ObservableObject
    {
        /// <summary>
        /// Every category starts at the default double 0, so an unset category reads as zero rather
        /// than as missing.
        /// </summary>
        private double xiYao;
        public double XiYao
        {
            get { return xiYao; }
            set
            {
                xiYao = value;
                // The notification names match the property names exactly; renaming a property
                // needs its string renamed too, or bindings will not refresh.
                RaisePropertyChanged("XiYao");
            }
        }
        private double fangShe;
        public double FangShe
        {
            get { return fangShe; }
            set
            {
                fangShe = value;
                RaisePropertyChanged("FangShe");
            }
        }
        private double jianCha;
        public double JianCha
        {
            get { return jianCha; }
            set
            {
                jianCha = value;
                RaisePropertyChanged("JianCha");
            }
        }
        private double zhenLiao;
        public double ZhenLiao
        {
            get { return zhenLiao; }
            set
            {
                zhenLiao = value;
                RaisePropertyChanged("ZhenLiao");
            }
        }
        private double buYa;
        public double BuYa
        {
            get { return buYa; }
            set
            {
                buYa = value;
                RaisePropertyChanged("BuYa");
            }
        }
        private double shouShu;
        public double ShouShu
        {
            get { return shouShu; }
            set
            {
                shouShu = value;
                RaisePropertyChanged("ShouShu");
            }
        }
        private double zhengJi;
        public double ZhengJi
        {
            get { return zhengJi; }
            set
            {
                zhengJi = value;
                RaisePropertyChanged("ZhengJi");
            }
        }
        private double baYa;
        public double BaYa
        {
            get { return baYa; }
            set
            {
                baYa = value;
                RaisePropertyChanged("BaYa");
            }
        }
        private double xiuFu;
        public double XiuFu
        {
            get { return xiuFu; }
            set
            {
                xiuFu = value;
                RaisePropertyChanged("XiuFu");
            }
        }
        private double qiTa;
        public double QiTa
        {
            get { return qiTa; }
            set
            {
                qiTa = value;
                RaisePropertyChanged("QiTa");
            }
        }
    }
}

/*
 * One detail line of a factory order, carrying a FactoryEncode like the one on FactoryInfoModel,
 * whose DetailList holds these lines, and a TeethPositionEncode like the one on
 * TeethPositionModel. Each of the five string properties is stored and notified only when the new
 * text differs by value from the current text. Every property starts as null.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.ViewModels;
using System.Windows;

namespace OralSystem.Models
{
    public class FactoryDetailModel : CustomModelBase
    {

        private string _factoryEncode;
        /// <summary>
        /// 编号
        /// </summary>
        public string FactoryEncode
        {
            get { return _factoryEncode; }
            set
            {
                if (_factoryEncode != value)
                {
                    _factoryEncode = value;
                    RaisePropertyChanged("FactoryEncode");
                }
            }
        }

        private string _detailNum;
        /// <summary>
        /// 编码明细
        /// </summary>
        public string DetailNum
        {
            get { return _detailNum; }
            set
            {
                if (_detailNum != value)
                {
                    _detailNum = value;
                    RaisePropertyChanged("DetailNum");
                }
            }
        }

        /// <summary>
        /// Has no summary; it holds the same kind of encode as
        /// TeethPositionModel.TeethPositionEncode.
        /// </summary>
        private string _teethPositionEncode;
        public string TeethPositionEncode
        {
            get { return _teethPositionEncode; }
            set
            {
                if (_teethPositionEncode != value)
                {
                    _teethPositionEncode = value;
                    RaisePropertyChanged("TeethPositionEncode");
                }
            }
        }


        private string _content;
        /// <summary>
        /// 备注
        /// </summary>
        public string Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    RaisePropertyChanged("Content");
                }
            }
        }

        /// <summary>
        /// Stored as free text; nothing here checks its format.
        /// </summary>
        private string _colorNum;
        /// <summary>
        /// 色码
        /// </summary>
        public string ColorNum
        {
            get { return _colorNum; }
            set
            {
                if (_colorNum != value)
                {
                    _colorNum = value;
                    RaisePropertyChanged("ColorNum");
                }
            }
        }
    }
}

/*
 * Holds tooth-position text for one record in eight string slots: the four quadrants LeftTop,
 * LeftDown, RightTop and RightDown, each in a _P and a _B form. Every slot starts as an empty
 * string rather than null, and each setter stores and notifies only when the new text differs by
 * value. TeethPositionEncode is the same kind of encode that FactoryDetailModel carries.
 */
using GalaSoft.MvvmLight;
using OralSystem.Helpers;

namespace OralSystem.Models
{
    public class TeethPositionModel : CustomModelBase
    {
        /// <summary>
        /// Starts as null, unlike the eight slots below, which start empty.
        /// </summary>
        private string _teethPositionEncode;
        /// <summary>
        /// 同一个模型的编号是相同的
        /// </summary>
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

        //辅牙
        private string _leftTop_P=string.Empty;
        public string LeftTop_P
        {
            get { return _leftTop_P; }
            set
            {
                if (_leftTop_P != value)
                {
                    _leftTop_P = value;
                    RaisePropertyChanged("LeftTop_P");
                }
            }
        }
        private string _leftDown_P = string.Empty;
        public string LeftDown_P
        {
            get { return _leftDown_P; }
            set
            {
                if (_leftDown_P != value)
                {
                    _leftDown_P = value;
                    RaisePropertyChanged("LeftDown_P");
                }
            }
        }
        private string _rightTop_P = string.Empty;
        public string RightTop_P
        {
            get { return _rightTop_P; }
            set
            {
                if (_rightTop_P != value)
                {
                    _rightTop_P = value;
                    RaisePropertyChanged("RightTop_P");
                }
            }
        }
        private string _rightDown_P = string.Empty;
        public string RightDown_P
        {
            get { return _rightDown_P; }
            set
            {
                if (_rightDown_P != value)
                {
                    _rightDown_P = value;
                    RaisePropertyChanged("RightDown_P");
                }
            }
        }

        /// <summary>
        /// The _B slots repeat the same four quadrants, in the same order, as the _P slots above.
        /// </summary>
        private string _leftTop_B = string.Empty;
        public string LeftTop_B
        {
            get { return _leftTop_B; }
            set
            {
                if (_leftTop_B != value)
                {
                    _leftTop_B = value;
                    RaisePropertyChanged("LeftTop_B");
                }
            }
        }
        private string _leftDown_B = string.Empty;
        public string LeftDown_B
        {
            get { return _leftDown_B; }
            set
            {
                if (_leftDown_B != value)
                {
                    _leftDown_B = value;
                    RaisePropertyChanged("LeftDown_B");
                }
            }
        }
        private string _rightTop_B = string.Empty;
        public string RightTop_B
        {
            get { return _rightTop_B; }
            set
            {
                if (_rightTop_B != value)
                {
                    _rightTop_B = value;
                    RaisePropertyChanged("RightTop_B");
                }
            }
        }
        private string _rightDown_B = string.Empty;
        public string RightDown_B
        {
            get { return _rightDown_B; }
            set
            {
                if (_rightDown_B != value)
                {
                    _rightDown_B = value;
                    RaisePropertyChanged("RightDown_B");
                }
            }
        }


    }
}

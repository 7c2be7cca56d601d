/*
 * Holds one imaging record: an image number, the stored and displayed file names, the purpose and
 * a doctor ID, all as strings that raise a change only when the value differs.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// 影像记录Model类
    /// </summary>
    public class ScreenageModel : CustomModelBase
    {
        /// <summary>
        /// No format is checked; the value is stored as given.
        /// </summary>
        private string _screenageEncode;
        /// <summary>
        /// 影像编号
        /// </summary>
        public string ScreenageEncode
        {
            get { return _screenageEncode; }
            set
            {
                if (_screenageEncode != value)
                {
                    _screenageEncode = value;
                    RaisePropertyChanged("ScreenageEncode");
                }
            }
        }

        /// <summary>
        /// Nothing here derives one name from the other, so ImagePath and ImageName must be set
        /// separately and can disagree.
        /// </summary>
        private string _imagePath;
        /// <summary>
        /// 图片文件名（存储）
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                if (_imagePath != value)
                {
                    _imagePath = value;
                    RaisePropertyChanged("ImagePath");
                }
            }
        }
        private string _imageName;
        /// <summary>
        /// 图片文件名（显示）
        /// </summary>
        public string ImageName
        {
            get { return _imageName; }
            set
            {
                if (_imageName != value)
                {
                    _imageName = value;
                    RaisePropertyChanged("ImageName");
                }
            }
        }

        /// <summary>
        /// Free text with no default, so it is null until assigned.
        /// </summary>
        private string _imageUse;
        /// <summary>
        /// 影像用途
        /// </summary>
        public string ImageUse
        {
            get { return _imageUse; }
            set
            {
                if (_imageUse != value)
                {
                    _imageUse = value;
                    RaisePropertyChanged("ImageUse");
                }
            }
        }
        /// <summary>
        /// Held as a string here, while other models hold doctor IDs as double, so comparisons
        /// across models need a conversion.
        /// </summary>
        private string _doctorID;
        /// <summary>
        /// 医生ID
        /// </summary>
        public string DoctorID
        {
            get { return _doctorID; }
            set
            {
                if (_doctorID != value)
                {
                    _doctorID = value;
                    RaisePropertyChanged("DoctorID");
                }
            }
        }
        
    }
}

/*
 * Holds the charge-print settings as observable properties: subject, printer, number of copies and
 * template, each raising a change notification only when the new value differs from the stored
 * one.
 */
using OralSystem.Helpers;
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    /// <summary>
    /// 收费打印设置Model类
    /// </summary>
    public class ChargePrintSetModel : CustomModelBase
    {
        private string _subject;
        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    RaisePropertyChanged("Subject");
                }

            }
        }
        /// <summary>
        /// Stored as a plain printer name; nothing here checks that such a printer exists.
        /// </summary>
        private string _printer;
        public string Printer
        {
            get
            {
                return _printer;
            }
            set
            {
                if (_printer != value)
                {
                    _printer = value;
                    RaisePropertyChanged("Printer");
                }

            }
        }
        /// <summary>
        /// Defaults to 1, so a fresh setting prints one page; the setter stores zero or negative
        /// values as given.
        /// </summary>
        private int _pageCount = 1;
        public int PageCount
        {
            get
            {
                return _pageCount;
            }
            set
            {
                if (_pageCount != value)
                {
                    _pageCount = value;
                    RaisePropertyChanged("PageCount");
                }

            }
        }
        /// <summary>
        /// Stored as given; the model neither loads nor validates the template.
        /// </summary>
        private string _template;
        public string Template
        {
            get
            {
                return _template;
            }
            set
            {
                if (_template != value)
                {
                    _template = value;
                    RaisePropertyChanged("Template");
                }

            }
        }
    }
}

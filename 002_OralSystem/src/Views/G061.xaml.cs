using System.Windows;

namespace OralSystem.Views
{
    /// <summary>
    /// 参数设置（类别 lx 的参数列表）
    /// </summary>
    public partial class G061 : Window
    {
        public string lx { get; set; }

        public G061()
        {
            InitializeComponent();
        }
    }
}

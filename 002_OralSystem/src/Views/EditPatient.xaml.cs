/*
 * Window code-behind that only loads its XAML; the Patient view registers this type under the key
 * "EditPatient".
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// EditPatient.xaml 的交互逻辑
    /// </summary>
    public partial class EditPatient : Window
    {
        #region 构造函数

        public EditPatient()
        {
            InitializeComponent();
        }

        #endregion
    }
}

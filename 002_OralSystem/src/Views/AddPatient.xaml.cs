/*
 * Window code-behind that only loads its XAML; the Patient view registers this type under the key
 * "AddPatient".
 */
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// AddPatient.xaml 的交互逻辑
    /// </summary>
    public partial class AddPatient : Window
    {
        #region 构造函数

        public AddPatient()
        {
            InitializeComponent();
        }

        #endregion
    }
}

/*
 * Dialog that sets one patient's 会员等级 and 会员卡号. The caller must set bh before showing it.
 * Window_Loaded fills the level selector and then always calls cham with bh to show the 患者姓名 from
 * 获取患者姓名. Saving sends bh, the selected level's value from b.av, its text and the card number to
 * 修改等级. The window closes only when the reply's "a" is "1".
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// G051.xaml 的交互逻辑
    /// </summary>
    public partial class G051 : Window
    {
        public string bh = "";
        public G051()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cha();
            // Unlike G041, cham runs even when bh is empty.
            cham();
        }


        public void cham()
        {
            w.a();
            w.ws("Token", w.Token);
            w.ws("患者编号", bh);
            string bb = so.患者信息.获取患者姓名(w.wr());
            Hashtable b0 = w.转ht(bb);
            if (b0["a"].ToString() == "1")
            {
                患者姓名.Text = b0["b"].ToString();
            }
        }

        public void cha()
        {
            w.参数设置(会员等级, "会员等级");
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            w.a();
            w.ws("Token", w.Token);
            w.ws("患者编号", bh);
            // Both the level's value from b.av and its displayed text are sent, as two separate
            // keys.
            w.ws("会员等级编号", b.av(会员等级));
            w.ws("会员等级", 会员等级.Text);
            w.ws("会员卡号", 会员卡号.Text);

            string bb = so.患者信息.修改等级(w.wr());
            Hashtable b0 = w.转ht(bb);
            // No other reply is handled, so on any other value the window stays open without a
            // message.
            if (b0["a"].ToString() == "1")
            {
                this.Close();
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void 会员等级_Click(object sender, RoutedEventArgs e)
        {
            ViewModels.MainWindowVM root = new ViewModels.MainWindowVM();
            G061 g = new G061 { lx = "会员等级", DataContext = root };
            if (g.ShowDialog() == false)
            {

                // After G061 closes, the 会员等级 options are reloaded to pick up changes made there.
                cha();
            }
        }
    }
}

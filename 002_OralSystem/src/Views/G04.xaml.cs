/*
 * Lists 处置 records in the 处置 grid, filtered by type, name and a date range, and lets the user
 * delete a row, open a row in G041, or open an empty G041 to add one. Every query goes through
 * cha. It builds the request with w.ws pairs, sends w.wr() to so.处置与收费.获取, and binds the result
 * only when the reply's "a" entry is "1". The load handlers fill the type selector before
 * querying. Delete and both dialog handlers call cha again, so the grid reflects the change.
 */
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OralSystem.Views
{
    /// <summary>
    /// G04.xaml 的交互逻辑
    /// </summary>
    public partial class G04 : UserControl
    {
        string 设置编号 = "";
        public G04()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            设置类型();
            cha();
        }
        public void cha()
        {
            w.a();
            w.ws("Token", w.Token);
            // The placeholder "-请选择-" means no type filter, so the 处置类型 key is left out of the
            // request instead of being sent as that text.
            if (处置类型.Text != "-请选择-")
            {
                w.ws("处置类型", 处置类型.Text);
            }

            w.ws("处置名称", 处置名称.Text);
            w.ws("处置日期1", 处置日期1.Text);
            w.ws("处置日期2", 处置日期2.Text);

            string bb = so.处置与收费.获取(w.wr());
            Hashtable b0 = w.转ht(bb);
            if (b0["a"].ToString() == "1")
            {
                DataTable dt = w.转dt(b0["b"].ToString());
                // The old ItemsSource is cleared before the row check, so an empty result leaves
                // the grid empty instead of showing the previous rows.
                处置.ItemsSource = null;
                if (dt.Rows.Count > 0)
                {
                    b.a(处置, dt);
                }
            }
        }
        public void 设置类型()
        {
            w.参数设置(处置类型, "处理类型");
        }

        /// <summary>
        /// The quick-time text sets 处置日期1 and 处置日期2 first, so the cha call at the end queries with
        /// those dates. This handler runs cha as well as UserControl_Loaded.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            b.shij(处置快捷时间.Text, 处置日期1, 处置日期2);
            w.a();
            w.ws("Token", w.Token);
            string aa = so.处置类型.获取str(w.wr());          
            Hashtable a0 = w.转ht(aa);
            if (a0["a"].ToString() == "1")
            {
                设置编号 = a0["b"].ToString();
            }


            设置类型();
            cha();
        }

        private void 删除_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked TextBlock's Tag holds the row's 处置编号. The list is reloaded only when the
            // 删除 reply's "a" is "1".
            TextBlock Button = sender as TextBlock;
            w.a();
            w.ws("Token", w.Token);
            w.ws("处置编号", Button.Tag.ToString());
            string aa = so.处置与收费.删除(w.wr());
            Hashtable a0 = w.转ht(aa);
            if (a0["a"].ToString() == "1")
            {
                cha();
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            cha();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
           
            ViewModels.MainWindowVM root = new ViewModels.MainWindowVM();
            G041 g = new G041
            {
                DataContext = root
            };
            // G041 closes only through Close() without setting DialogResult, so ShowDialog returns
            // false and the list is refreshed after any close.
            if (g.ShowDialog() == false)
            {
                cha();
            }
        }

        private void 查看_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ViewModels.MainWindowVM root = new ViewModels.MainWindowVM();
            TextBlock Button = sender as TextBlock;

            // A non-empty bh makes G041 load this record and save it with 修改 instead of 新增.
            G041 g = new G041
            {
                DataContext = root,
                bh = Button.Tag.ToString()
            };
            if (g.ShowDialog() == false)
            {
                cha();
            }
        }
    }
}

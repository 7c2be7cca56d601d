using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OralSystem.Views
{
    /// <summary>
    /// 参数设置：类别 lx 的参数列表（设置参数）
    /// </summary>
    public partial class G061 : Window
    {
        public string lx { get; set; }

        private string bh = "";

        public G061()
        {
            InitializeComponent();
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = lx;
            cha();
        }

        public void cha()
        {
            w.a();
            w.ws("Token", w.Token);
            w.ws("类别", lx);
            Hashtable ht1 = w.转ht(so.设置参数.获取dt(w.wr()));
            if (ht1["a"].ToString() == "1")
            {
                b.a(g1, w.转dt(ht1["b"].ToString()));
            }
        }

        private void 保存_Click(object sender, RoutedEventArgs e)
        {
            w.a();
            w.ws("Token", w.Token);
            w.ws("类别", lx);
            w.ws("参数名称", 参数名称.Text);
            string r;
            if (bh == "")
            {
                r = so.设置参数.新增(w.wr());
            }
            else
            {
                w.ws("参数编号", bh);
                r = so.设置参数.修改(w.wr());
            }
            Hashtable ht1 = w.转ht(r);
            if (ht1["a"].ToString() == "1")
            {
                新建_Click(sender, e);
                cha();
            }
            else
            {
                b.ts(ht1["b"].ToString());
            }
        }

        private void 新建_Click(object sender, RoutedEventArgs e)
        {
            bh = "";
            参数名称.Text = "";
        }

        private void g1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRowView row = g1.SelectedItem as DataRowView;
            if (row != null)
            {
                bh = row["参数编号"].ToString();
                参数名称.Text = row["参数名称"].ToString();
            }
        }

        private void 删除_MouseDown(object sender, MouseButtonEventArgs e)
        {
            w.a();
            w.ws("Token", w.Token);
            w.ws("参数编号", (sender as TextBlock).Tag.ToString());
            Hashtable ht1 = w.转ht(so.设置参数.删除(w.wr()));
            if (ht1["a"].ToString() == "1")
            {
                新建_Click(sender, null);
                cha();
            }
        }
    }
}

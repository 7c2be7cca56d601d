/*
 * Dialog for adding or editing one 处置 entry; bh decides which. Window_Loaded always fills the 处置类型
 * selector. Only when bh is non-empty does it also fetch the record through 获取ht and copy its
 * seven fields into the controls. Saving sends all seven fields. With bh set it adds 处置编号 and
 * calls 修改, otherwise 新增. A reply "a" of "1" closes the window, and "0" shows the reply's "b" text
 * through b.ts.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace OralSystem.Views
{
    /// <summary>
    /// G041.xaml 的交互逻辑
    /// </summary>
    public partial class G041 : Window
    {
        public string bh = "";
        public G041()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // cha runs before cham, so the selector's options are set up before the record's
            // values are assigned.
            cha();
            if (bh != "")
            {
                cham();
            }
        }


        public void cham()
        {
            w.a();
            w.ws("Token", w.Token);
            w.ws("处置编号", bh);
            string bb = so.处置与收费.获取ht(w.wr());
            Hashtable b0 = w.转ht(bb);
            if (b0["a"].ToString() == "1")
            {
                Hashtable dt = w.转ht(b0["b"].ToString());
                // An empty record table leaves every field as it was.
                if (dt.Count > 0)
                {
                    b.a(处置代码, dt["处置代码"]);
                    b.a(处置类型, dt["处置类型"]);
                    b.a(费用类型, dt["费用类型"]);
                    b.a(计费方式, dt["计费方式"]);
                    b.a(处置名称, dt["处置名称"]);
                    b.a(价格, dt["价格"]);
                    b.a(单位, dt["单位"]);
                }
            }
        }

        public void cha()
        {
            w.参数设置(处置类型, "处理类型");
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string aa = "" ;
            w.a();
            w.ws("Token", w.Token);
            w.ws("处置代码", 处置代码.Text);
            w.ws("处置类型", 处置类型.Text);
            w.ws("处置名称", 处置名称.Text);
            w.ws("费用类型", 费用类型.Text);
            w.ws("计费方式", 计费方式.Text);
            w.ws("价格", 价格.Text);
            w.ws("单位", 单位.Text);

            if (bh == "")
            {
                aa = so.处置与收费.新增(w.wr());
            }
            else
            {
                // 处置编号 is added only in the edit branch, so 新增 receives the fields without a
                // number.
                w.ws("处置编号", bh);
                aa = so.处置与收费.修改(w.wr());
            }
            Hashtable a0 = w.转ht(aa);
            if (a0["a"].ToString() == "1")
            {
                this.Close();
            }
            // Any "a" value other than "1" or "0" neither closes the window nor shows a message.
            if (a0["a"].ToString() == "0")
            {
                b.ts(a0["b"].ToString());            
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void 处置_Click(object sender, RoutedEventArgs e)
        {         
            ViewModels.MainWindowVM root = new ViewModels.MainWindowVM();
            G061 g = new G061 { lx = "处理类型", DataContext = root };
            // After G061 closes, cha reloads the 处理类型 options, so types changed there appear in
            // the selector.
            if (g.ShowDialog() == false)
            {
                cha();
            }           
        }
    }
}

/*
 * Window code-behind for creating or editing one 处置与收费 record. On load it always fills 处置类型 from
 * so.处置类型. When bh is set, it also loads the record by 处置编号 into seven fields. Saving sends the
 * seven fields to 新增, or to 修改 with 处置编号 added. Each request runs w.a(), a Token pair, the field
 * pairs and w.wr(), and w.转ht parses the reply, where an "a" of "1" means success.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using OralSystem.ViewModels;

namespace OralSystem.Views
{
    public partial class G021 : Window
    {
        public String bh = "";
        public G021()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs before cha, so 处置类型 receives the table before it receives the record's own
            // value.
            cham();
            if (bh != "")
            {
                cha();
            }
        }
        public void cham()
        {
            w.a();
            w.ws("Token", w.Token);
            string dt = so.处置类型.获取(w.wr());
            Hashtable ht = w.转ht(dt);
            if (ht["a"].ToString() == "1")
            {
                DataTable table = w.转dt(ht["b"].ToString());
                // An empty table passes nothing to 处置类型, so it keeps whatever it held before.
                if (table.Rows.Count > 0)
                {
                    this.处置类型.a(table);
                }
            }
        }
        public void cha()
        {
            w.a();
            w.ws("Token", w.Token);
            w.ws("处置编号", bh);
            string dt = so.处置与收费.获取ht(w.wr());
            Hashtable ht = w.转ht(dt);
            if (ht["a"].ToString() == "1")
            {
                Hashtable row = w.转ht(ht["b"].ToString());
                if (row.Count > 0)
                {
                    this.处置代码.a(row["处置代码"]);
                    this.处置类型.a(row["处置类型"]);
                    this.费用类型.a(row["费用类型"]);
                    this.计费方式.a(row["计费方式"]);
                    this.处置名称.a(row["处置名称"]);
                    this.价格.a(row["价格"]);
                    this.单位.a(row["单位"]);
                }
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            String hs = "";
            w.a();
            w.ws("Token", w.Token);
            w.ws("处置代码", this.处置代码.Text);
            w.ws("处置类型", this.处置类型.Text);
            w.ws("处置名称", this.处置名称.Text);
            w.ws("费用类型", this.费用类型.Text);
            w.ws("计费方式", this.计费方式.Text);
            w.ws("价格", this.价格.Text);
            w.ws("单位", this.单位.Text);
            if (bh == "")
            {
                hs = so.处置与收费.新增(w.wr());
            }
            else
            {
                w.ws("处置编号", bh);
                hs = so.处置与收费.修改(w.wr());
            }
            Hashtable result= w.转ht(hs);
            // An "a" of "1" closes the window and "0" shows "b". Any other value leaves the window
            // open with no message.
            if (result["a"].ToString() == "1")
            {
                this.Close();
            }
            if (result["a"].ToString() == "0")
            {
                b.ts(result["b"].ToString());
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

            this.Close();
        }

        private void 处置_Click(object sender, RoutedEventArgs e)
        {
            MainWindowVM m = new MainWindowVM();
            G061 g = new G061 ();
            g.lx = "处理类型";
            g.DataContext = m;
            Boolean? dialogResult= g.ShowDialog();
            // The lifted ! on bool? turns false into true and keeps null as null, so cham reloads
            // the types only when ShowDialog returns false.
            if (!dialogResult == true)
            {
                this.cham();
            }
        }
    }
}

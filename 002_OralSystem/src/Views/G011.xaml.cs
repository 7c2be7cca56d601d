/*
 * Window code-behind for creating or editing one 门诊信息 record. When bh is non-empty, loading
 * fetches the record and fills six fields, and the button sends those six fields back. Each
 * request runs w.a(), adds a Token pair and any field pairs through w.ws, then passes w.wr() to an
 * so.门诊信息 method. The reply goes through w.转ht, and only an "a" entry of "1" counts as success.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;

namespace OralSystem.Views
{
    public partial class G011 : Window
    {
        /// <summary>
        /// Must be set before the window loads, because Window_Loaded reads it once and every save
        /// reads it again.
        /// </summary>
        public String bh = "";
        public G011()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (bh != "")
            {
                cham();
            }
        }
        public void cham()
        {
            w.a();
            w.ws("Token", w.Token);
            string dt = so.门诊信息.获取(w.wr());
            Hashtable ht = w.转ht(dt);
            if (ht["a"].ToString() == "1")
            {
                Hashtable row = w.转ht(ht["b"].ToString());
                if (row.Count > 0)
                {
                    this.门诊名称.a(row["门诊名称"]);
                    this.QQ号.a(row["QQ号"]);
                    this.联系人.a(row["联系人"]);
                    this.联系电话.a(row["联系电话"]);
                    this.门诊地址.a(row["门诊地址"]);
                    this.电子邮箱.a(row["电子邮箱"]);
                }
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string hs = "";
            // Only these two fields are required. The checks trim whitespace, but the untrimmed
            // Text is what gets sent.
            if (this.门诊名称.Text.Trim() == "")
            {
                b.ts("诊所名称不能为空!");
                return;
            }
            if (this.QQ号.Text.Trim() == "")
            {
                b.ts("QQ号不能为空!");
                return;
            }
            w.a();
            w.ws("Token", w.Token);
            w.ws("门诊名称", this.门诊名称.Text);
            w.ws("QQ号", this.QQ号.Text);
            w.ws("联系人", this.联系人.Text);
            w.ws("联系电话",this.联系电话.Text);
            w.ws("门诊地址", this.门诊地址.Text);
            w.ws("电子邮箱",this.电子邮箱.Text);
            // An empty bh sends the pairs to 新增, and any other value sends them to 修改.
            if (bh == "")
            {
                hs = so.门诊信息.新增(w.wr());
            }
            else
            {
                // Added after the shared fields, so an update carries the same six pairs plus
                // 门诊编号.
                w.ws("门诊编号", bh);
                hs = so.门诊信息.修改(w.wr());
            }
            Hashtable result = w.转ht(hs);
            // Any reply other than "1" keeps the window open and shows the "b" entry.
            if (result["a"].ToString() == "1")
            {
                this.Close();
            }
            else
            {
                b.ts(result["b"].ToString());
            }
        }
    }
}

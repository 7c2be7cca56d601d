/*
 * Modal dialog that creates or edits one 药品信息 record. The public field bh selects the mode: empty
 * means new, otherwise it holds the 药品编号 of the record to edit. On load the 分类名称 combo is prepared
 * first; then, in edit mode, cham copies the stored fields into the inputs. 确定 sends the seven
 * inputs to 新增, or with bh added as 药品编号 to 修改.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OralSystem.ViewModels;
namespace OralSystem.Views
{
    /// <summary>
    /// K041.xaml 的交互逻辑
    /// </summary>
    public partial class K041 : Window
    {
        /// <summary>
        /// Callers must set this before ShowDialog, because Window_Loaded reads it once, and so do
        /// cham and 确定.
        /// </summary>
        public string bh = "";
        public K041()
        {
            InitializeComponent();
        }
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // cha runs before cham so the category combo is set up before cham assigns its stored
            // value.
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
            w.ws("药品编号", bh);
            string result = so.药品信息.获取ht(w.wr());
            Hashtable ht1 = w.转ht(result);
            if (ht1["a"].ToString() == "1")
            {
                Hashtable ht2 = w.转ht(ht1["b"].ToString());
                // If the record has no entries, every input keeps its default.
                if (ht2.Count > 0)
                {
                    b.a(分类名称, ht2["分类名称"]);
                    b.a(药品代码, ht2["药品代码"]);
                    b.a(药品名称, ht2["药品名称"]);
                    b.a(规格型号, ht2["规格型号"]);
                    b.a(备注, ht2["备注"]);
                    b.a(默认售价, ht2["默认售价"]);
                    b.a(单位, ht2["单位"]);
                }
            }
        }      
        public void cha() 
        {
            w.参数设置(分类名称, "物品类型");
        }

        private void 确定_Click(object sender, RoutedEventArgs e)
        {
            string r = "";
            w.a();
            w.ws("Token", w.Token);
            w.ws("分类名称", 分类名称.Text);
            w.ws("药品代码", 药品代码.Text);
            w.ws("药品名称", 药品名称.Text);
            w.ws("规格型号", 规格型号.Text);
            w.ws("默认售价", 默认售价.Text);
            w.ws("备注", 备注.Text);
            w.ws("单位", 单位.Text);
            if (bh == "")
            {
                r = so.药品信息.新增(w.wr());
            }
            else
            {
                // 药品编号 is added only on the edit path, so a new record is sent without one.
                w.ws("药品编号", bh);
                r = so.药品信息.修改(w.wr());
            }

            Hashtable ht1 = w.转ht(r);
            // A "1" reply closes the dialog, which makes the caller's ShowDialog return false and
            // triggers its reload. A "0" reply passes the "b" text to b.ts and keeps the dialog
            // open; any other code leaves it open with no call.
            if (ht1["a"].ToString() == "1")
            {
                this.Close();
            }
            if (ht1["a"].ToString() == "0")
            {
                b.ts(ht1["b"].ToString());
            }
        }

        private void 取消_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens G061 with the same "物品类型" string that cha uses, and reruns cha when G061 closes
        /// with false so the combo is prepared again.
        /// </summary>
        private void 设置_Click(object sender, RoutedEventArgs e)
        {
            MainWindowVM vm_tmp = new MainWindowVM();
            G061 u = new G061();
            u.lx = "物品类型";
            u.DataContext = vm_tmp;
            Nullable<bool> result1 = u.ShowDialog();
            if (result1.HasValue && (result1.Value == false))
            {
                cha();
            }
        }
    }
}

/*
 * Lists 药品信息 records in grid g1, filtered by category, name and a riqi1–riqi2 date range, and
 * opens K041 to add, view or edit one. cha is the single query path, called on load, on 查询, after
 * a delete whose reply is "1", and after a K041 dialog closes. Each request follows one order:
 * w.a(), then the Token and field pairs through w.ws, then w.wr() handed to a so.药品信息 call. The
 * string reply goes through w.转ht and is accepted when its "a" entry is "1".
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq; //dll
using Newtonsoft.Json;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.ViewModels;
using OralSystem.Models;

namespace OralSystem.Views
{
    /// <summary>
    /// K04.xaml 的交互逻辑
    /// </summary>
    public partial class K04 : UserControl
    {
        public K04()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The category combo and date boxes are prepared before the first cha, because cha reads
        /// their Text.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            w.参数设置(物品类型, "物品类型");
            b.shij(快捷时间.Text, riqi1, riqi2);
            cha();
        }
        public void cha()
        {
            w.a();
            w.ws("Token", w.Token);
            // "-请选择-" is the placeholder for no category, and in that case no 分类名称 pair is passed
            // to w.ws.
            if (物品类型.Text != "-请选择-")
            {
                w.ws("分类名称", 物品类型.Text);
            }
            w.ws("药品名称", 物品名称.Text);
            w.ws("riqi1", riqi1.Text);
            w.ws("riqi2", riqi2.Text);
            string result = so.药品信息.获取dt(w.wr());
            Hashtable ht1 = w.转ht(result);
            string rescode = ht1["a"].ToString();
            if (rescode == "1")
            {
                DataTable dt = w.转dt(ht1["b"].ToString());
                // The grid is cleared inside the success branch, so a reply with zero rows empties
                // it instead of keeping the last results. A reply other than "1" leaves the grid
                // as it was.
                g1.ItemsSource = null;
                if (dt.Rows.Count > 0)
                {
                    b.a(g1, dt);
                }
            }
        }
        private void 查询_Click(object sender, RoutedEventArgs e)
        {
            cha();
        }

        private void 新建_Click(object sender, RoutedEventArgs e)
        {
            MainWindowVM vm_tmp = new MainWindowVM();
            K041 u = new K041() { DataContext = vm_tmp };
            // K041's handlers end with Close() and set no DialogResult, so ShowDialog returns
            // false after both 确定 and 取消, and the list reloads either way.
            Nullable<bool> result1 = u.ShowDialog();
            if (result1.HasValue && (result1.Value == false))
            {
                cha();
            }
        }
        private void 删除_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock tmp = sender as TextBlock;
            w.a();
            w.ws("Token", w.Token);
            // The clicked TextBlock's Tag carries the record's 药品编号. The list reloads only when
            // the reply's "a" is "1".
            w.ws("药品编号", tmp.Tag.ToString());
            string tmp1 = so.药品信息.删除(w.wr());
            Hashtable ht1 = w.转ht(tmp1);
            if (ht1["a"].ToString() == "1")
            {
                cha();
            }
        }

        private void 查看_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MainWindowVM vm_tmp = new MainWindowVM();
            TextBlock tmp = sender as TextBlock;
            // bh is set in the initializer, before ShowDialog, so K041's Window_Loaded already
            // sees it and takes the edit path.
            K041 u = new K041() { DataContext = vm_tmp, bh = tmp.Tag.ToString() };
            Nullable<bool> result1 = u.ShowDialog();
            if (result1.HasValue && (result1.Value == false))
            {
                cha();
            }
        }

        /// <summary>
        /// Passes the chosen 快捷时间 text and both date boxes to b.shij again; no query runs until 查询
        /// is clicked.
        /// </summary>
        private void 快捷时间_DropDownClosed(object sender, EventArgs e)
        {
            b.shij(快捷时间.Text, riqi1, riqi2);
        }
    }
}

/*
 * Code-behind for a doctor window that has two modes, chosen by bh: empty means add, and otherwise
 * it edits the doctor with that number. On load it runs cha and, in edit mode, runs chem to copy
 * the stored record into the controls. 确定_Click validates the input, sends the fields to 新增 or 修改,
 * and closes only on success. Each service reply is read as a Hashtable: key a equal to "1" marks
 * success, and key b carries the data or the error text.
 */
using OralSystem.ViewModels;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using OralSystem.Helpers;

namespace OralSystem.Views
{
    /// <summary>
    /// G031.xaml 的交互逻辑
    /// </summary>
    public partial class G031 : Window
    {
        /// <summary>
        /// Window_Loaded reads this once to decide whether to run chem, and 确定_Click reads it again
        /// to choose between 新增 and 修改.
        /// </summary>
        public string bh = "";
        public G031()
        {
            InitializeComponent();
        }

        /// <summary>
        /// cha runs before chem, so w.参数设置 has handled 职位 before b.a writes the stored 职位 value
        /// into it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cha();
            if (bh != "")
            {
                chem();

            }
        }

        public void cha()
        {
            w.参数设置(职位, "职务");
        }
        /// <summary>
        /// Calls w.a, adds Token and 医生编号 through w.ws, and passes w.wr() to 获取医生ht. The reply is
        /// parsed once for the a/b envelope and again for the record held in b.
        /// </summary>
        public void chem()
        {
            w.a();
            w.ws("Token", w.Token);
            w.ws("医生编号", bh);
            string js = so.医生信息.获取医生ht(w.wr());
            Hashtable htr = w.转ht(js);
            if (htr["a"].ToString() == "1")
            {
                Hashtable ht = w.转ht(htr["b"].ToString());
                if (ht.Count > 0)
                {
                    b.a(医生姓名, ht["医生姓名"]);
                    // Any 性别 value other than 男 checks 性别女.
                    if (ht["性别"].ToString() == "男")
                    {
                        性别男.IsChecked = true;
                    }
                    else
                    {
                        性别女.IsChecked = true;
                    }
                    b.a(年龄, ht["年龄"]);
                    b.a(电子邮箱, ht["电子邮箱"]);
                    b.a(联系电话, ht["联系电话"]);
                    b.a(职位, ht["职位"]);
                    b.a(年龄, ht["年龄"]);
                    b.a(QQ号, ht["QQ号"]);
                    b.a(医生账号, ht["医生账号"]);
                    // The stored password fills both password boxes, so the match check in
                    // 确定_Click passes unless the user edits one of them.
                    b.a(医生密码1, ht["医生密码"]);
                    b.a(医生密码2, ht["医生密码"]);
                }
            }
        }

        /// <summary>
        /// Checks run in this order and stop at the first failure with a message: name, password,
        /// password match, age, phone, QQ. All of them compare trimmed text, while 电子邮箱 and 医生账号
        /// are not checked.
        /// </summary>
        private void 确定_Click(object sender, RoutedEventArgs e)
        {
            if (医生姓名.Text.Trim() == "")
            {
                b.ts("请输入姓名!");
                return;
            }
            if (医生密码1.Text.Trim() == "")
            {
                b.ts("请输入密码!");
                return;
            }
            if (医生密码1.Text.Trim() != 医生密码2.Text.Trim())
            {
                b.ts("两次密码不一致请重新输入!");
                return;
            }
            if (年龄.Text.Trim() == "")
            {
                b.ts("请输入年龄!");
                return;
            }
            if (联系电话.Text.Trim() == "")
            {
                b.ts("请输入手机号码!");
                return;
            }
            if (QQ号.Text.Trim() == "")
            {
                b.ts("请输入QQ号!");
                return;
            }
            string js = "";
            // Builds the request with the same w.a then w.ws sequence as chem, and reads w.wr()
            // only after all the pairs are added.
            w.a();
            w.ws("Token", w.Token);
            w.ws("医生姓名", 医生姓名.Text);
            w.ws("职位", 职位.Text);
            w.ws("门诊编号", w.门诊编号);
            w.ws("医生姓名", 医生姓名.Text);
            // IsChecked is a bool?, so both false and null send 女.
            if (性别男.IsChecked == true)
            {
                w.ws("性别", "男");
            }
            else
            {
                w.ws("性别", "女");
            }
            w.ws("年龄", 年龄.Text);
            w.ws("联系电话", 联系电话.Text);
            w.ws("电子邮箱", 电子邮箱.Text);
            w.ws("医生账号", 医生账号.Text);
            w.ws("年龄", 年龄.Text);
            w.ws("医生密码", 医生密码1.Text);
            w.ws("QQ号", QQ号.Text);

            // Only the edit path adds 医生编号 before calling 修改.
            if (bh == "")
            {
                js = so.医生信息.新增(w.wr());
            }
            else
            {
                w.ws("医生编号", bh);
                js = so.医生信息.修改(w.wr());
            }
            Hashtable htr = w.转ht(js);
            if (htr["a"].ToString() == "1")
            {
                Close();
            }
            else
            {
                // On failure the window stays open and shows the text from key b, so the user can
                // correct the input and retry.
                b.ts(htr["b"].ToString());
            }

        }

        private void 取消_Click(object sender, RoutedEventArgs e)
        {
            Close();

        }

        private void 设置_Click(object sender, RoutedEventArgs e)
        {
            MainWindowVM root = new MainWindowVM();

            // Opens G061 modally, with lx set to 职务 and a new MainWindowVM as its data context.
            G061 g = new G061();
            g.lx = "职务";
            g.DataContext = root;
            // ShowDialog returns bool?, so only an explicit false reruns cha to refresh 职位; true
            // or null leave it as it is.
            if (g.ShowDialog() == false)
            {
                cha();
            }
        }
    }

}

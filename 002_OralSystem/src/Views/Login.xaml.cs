/*
 * Simple login window: the login button sends the two text boxes to LoginHelper.Login, and a
 * non-null result table supplies the token, clinic number and user data before MainWindow replaces
 * this window; a null result only shows an error prompt.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OralSystem.Helpers;
using System.Collections;


namespace OralSystem.Views
{
    /// <summary>
    /// Login.xaml 的交互逻辑
    /// </summary>
    public partial class Login : Window
    {
        public Login()
        {
            InitializeComponent();
        }

        private void 登录_Click(object sender, RoutedEventArgs e)
        {

            Hashtable hash = LoginHelper.Login(UserNameTB.Text, PassWordTB.Text);

            if (hash != null)
            {
                //传递查询标签识别码
                w.Token = hash["Token"].ToString();
                // The token and the clinic value, read from the hash under its clinic key, go into
                // static RequestHelper properties.
                RequestHelper.Token = hash["Token"].ToString();
                RequestHelper.HospitalNum = hash["隶属诊所"].ToString();

                EmployeeHelper.CreateCurrentUser(hash);


                //实例化主窗口，并关闭登录窗口
                MainWindow main = new MainWindow();

                main.Show();
                this.Close();
            }
            else
            {
                AppPromptHelper.Prompt("用户名或密码不正确！");
            }
        }

        private void 取消_Click(object sender, RoutedEventArgs e)
        {

            this.Close();

        }

        private void Register_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          
        }
    }
}

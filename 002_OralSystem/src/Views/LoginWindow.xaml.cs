/*
 * Login window with a second, registration panel and a local store of remembered accounts. On
 * load, rows of the accounts table in a SQLite file become AccountPasswordMapList_all; typing in
 * accountTB filters them into the list box's collection and fills the password for an exact
 * remembered match. A successful LoginHelper.Login rewrites that table with the typed account
 * marked last, passes the token and user data to static helpers and opens MainWindow. Registration
 * checks a code from MessageHelper, matching passwords and filled fields, then creates the
 * account, the clinic record and its initial data, while a one-second DispatcherTimer counts down
 * before another code can be requested.
 */
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.ViewModels;
using SqlConstructor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace OralSystem.Views
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Seconds left before another verification code may be requested; change it through
        /// SecordCount so the display follows.
        /// </summary>
        private int _secordCount = 0;

        /// <summary>
        /// Setting this writes the number into secondCountTB and lets SetSecordCount swap the
        /// request link for the countdown, or swap back and stop the timer once the value is zero
        /// or less.
        /// </summary>
        public int SecordCount
        {
            get { return _secordCount; }
            set
            {
                _secordCount = value;
                secondCountTB.Text = _secordCount.ToString();

                SetSecordCount(_secordCount);
            }
        }
        /// <summary>
        /// Code returned by the last MessageHelper.GetValidateNumber call; registration goes on
        /// only when validateNumTB holds exactly this text.
        /// </summary>
        private String validateNumber = "validateNumberFalse";
        /// <summary>
        /// Created in LoginWindow_Loaded, so the countdown can run only after the window has
        /// loaded.
        /// </summary>
        DispatcherTimer timer;

        public LoginWindow()
        {
            InitializeComponent();
            // Later handlers cast DataContext to LoginWindowVM to set Phone and
            // AccountListBoxCount, so it must stay that type.
            this.DataContext = new LoginWindowVM();
            UIVisualService.Register("SetNewPasswordView", typeof(SetNewPasswordView));
            this.Loaded += LoginWindow_Loaded;           
        }

        void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // InitAccountPwMapList fills accountTB, which raises accountTB_TextChanged; that
            // handler reads AccountPasswordMapList_all, which the method assigns before it touches
            // the text box.
            InitAccountPwMapList();

            timer = new DispatcherTimer();
            // One tick per second; with SecordCount set to 60 the countdown lasts a minute.
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);
        }

        private void Button_Click_Login(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the PasswordBox value; a null result leads to the error prompt below.
                Hashtable hash = LoginHelper.Login(accountTB.Text, passwordTB.Password);
                if (hash != null)
                {
                    // The remembered-account table is rewritten as soon as the result is non-null,
                    // before the key count or the token is examined.
                    SetAccountPwMapListAfterLoginSuccess();

                    // A result with exactly one key ends the handler here: the account list is
                    // already saved, but no token is read and this window stays open.
                    if (hash.Keys.Count == 1)
                    {
                        return;
                    }
                }

                if (hash != null)
                {
                    //传递查询标签识别码
                    w.Token = hash["Token"].ToString();
                    // A key missing from the hash makes ToString throw on null, and the catch
                    // below only logs it.
                    RequestHelper.Token = hash["Token"].ToString();
                    RequestHelper.HospitalNum = hash["隶属诊所"].ToString();

                    EmployeeHelper.CreateCurrentUser(hash);


                    //实例化主窗口，并关闭登录窗口
                    MainWindow main = new MainWindow();

                    // MainWindow is shown before this window closes, so a window stays open
                    // throughout the switch.
                    main.Show();
                    this.Close();
                }
                else
                {
                    AppPromptHelper.Prompt("用户名或密码不正确！");
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged; the user sees no prompt.
                LogHelper.CreateLog("登录出错", ex);
            }
        }

        private void Button_Click_Register(object sender, RoutedEventArgs e)
        {

            try
            {
                // Stops with no prompt when AppValidateHelper reports the register grid's controls
                // as invalid.
                if (!AppValidateHelper.IsValidDependencyObject(registerGrid))
                {
                    return;
                }

                // The typed code must equal the one returned for the last request, compared
                // exactly, case included.
                if (validateNumber == validateNumTB.Text)
                {
                    // ValidatePassword already prompts on a mismatch, so a mismatch also shows the
                    // second prompt in the else branch.
                    if (ValidatePassword() == true)
                    {
                        if (CheckNullValue() == true)
                        {
                            // InsertAccount returns the new clinic ID as text; a null or empty
                            // string counts as failure.
                            String insertReturnHospitalID = RegisterHelper.InsertAccount(account_regTB.Text, passwordTB_reg.Password, HospitalLinkManTB.Text);

                            if (String.IsNullOrEmpty(insertReturnHospitalID) == false)
                            {
                                HospitalModel regData = new HospitalModel()
                                {
                                    HospitalID = Convert.ToDouble( insertReturnHospitalID),
                                    Address = hospitalAddressTB.Text,
                                    Name = hospitalNameTB.Text,
                                    Linkman = HospitalLinkManTB.Text

                                };

                                if (HospitalHelper.Register(regData))
                                {
                                    // The new credentials are copied into the login fields, ready
                                    // for the login button.
                                    accountTB.Text = account_regTB.Text;
                                    passwordTB.Password = passwordTB_reg.Password;

                                    

                                    // A failure to set up the clinic's initial data only adds a
                                    // prompt; the success message and the switch to the login
                                    // panel still follow.
                                    if (InitDataHelper.InitdataConfig_specific(insertReturnHospitalID) == false)
                                    {
                                        AppPromptHelper.Prompt("初始化诊所信息失败！");  
                                    }
                                    AppPromptHelper.Prompt(string.Format("恭喜你,注册成功!  你的诊所号为：{0}", insertReturnHospitalID));

                                    ChangeReginToLogin("login");

                                    account_regTB.Text = "";

                                }
                                else
                                {
                                    AppPromptHelper.Prompt("注册失败！");
                                    return;
                                }
                            }
                            else
                            {
                                AppPromptHelper.Prompt("注册失败！");
                                return;
                            }
                           

                        }
                    }
                    else
                    {
                        AppPromptHelper.Prompt("密码不一致！");
                    }
                }
                else
                {
                    AppPromptHelper.Prompt("验证码错误！");
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("注册信息出错", ex);
            }
        }

      

        /// <summary>
        /// Decrements through the property, so each tick refreshes the number, and the step to zero
        /// stops the timer inside SetSecordCount.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (SecordCount > 0)
            {
                SecordCount--;
            }
        }
        /// <summary>
        /// 验证两次输入的密码是否一致
        /// </summary>
        /// <returns></returns>
        private bool ValidatePassword()
        {
            // Compares the two PasswordBox values exactly; a mismatch prompts here before false is
            // returned.
            bool isRight = false;
            if (passwordTB_reg.Password == passwordTB_reg2.Password)
            {
                isRight = true;
            }
            else
            {
                AppPromptHelper.Prompt("两次密码不一致！");
            }
            return isRight;
        }

        private void SetSecordCount(int _secordCount)
        {
            // Example: 60 becomes 1 after 59 ticks and the countdown still shows; the 60th tick
            // gives 0, which shows validateNumberTB again and stops the timer.
            if (SecordCount <= 0)
            {
                validateNumberTB.Visibility = Visibility.Visible;
                secondCountSP.Visibility = Visibility.Collapsed;

                timer.Stop();
            }
            else
            {
                validateNumberTB.Visibility = Visibility.Collapsed;
                secondCountSP.Visibility = Visibility.Visible;
            }
        }

        private bool CheckNullValue()
        {
            // Each field is trimmed first, so one holding only spaces counts as empty; the
            // password is trimmed only for this test.
            if (string.IsNullOrEmpty(account_regTB.Text.Trim()) ||
                string.IsNullOrEmpty(passwordTB_reg.Password.Trim()) ||
                string.IsNullOrEmpty(hospitalAddressTB.Text.Trim()) ||
                        string.IsNullOrEmpty(hospitalNameTB.Text.Trim()) ||
                                string.IsNullOrEmpty(HospitalLinkManTB.Text.Trim()))
            {
                AppPromptHelper.Prompt("信息不完整，请完善信息！");
                return false;
            }
            else
            {
                return true;
            }

        }

        private void TextBlock_loginOrRegister(object sender, MouseButtonEventArgs e)
        {
            // The clicked TextBlock's Tag picks the panel: "login" shows the login grid, any other
            // value the register grid.
            System.Windows.Controls.TextBlock tb = sender as System.Windows.Controls.TextBlock;
            ChangeReginToLogin(tb.Tag.ToString());
        }

        private void ChangeReginToLogin(string p)
        {
            // Both grids are hidden first so only the chosen one is visible afterwards.
            loginGrid.Visibility = Visibility.Hidden;
            registerGrid.Visibility = Visibility.Hidden;

            if (p == "login")
            {
                loginGrid.Visibility = Visibility.Visible;
            }
            else
            {
                registerGrid.Visibility = Visibility.Visible;
            }
        }

        private void TextBlock_validate(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(account_regTB.Text))
            {
                // The account box is locked once a code is requested, so the code stays tied to
                // that account.
                account_regTB.IsReadOnly = true;

                validateNumber = MessageHelper.GetValidateNumber(account_regTB.Text, "notPassword");

                timer.Start();
                SecordCount = 60;
            }
        }

        private void Button_Close(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void passwordTB_reg_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = (PasswordBox)sender;
            // After each change, asks PasswordBoxHelper to put the selection one past the
            // password's length.
            PasswordBoxHelper.SetPasswordBoxSelection(passwordBox,
                passwordBox.Password.Length + 1, passwordBox.Password.Length + 1);
        }

        private void SetNewPassword_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears the login password, then opens SetNewPasswordView modally with an
            // EmployeeModel carrying the typed account and an empty password.
            passwordTB.Password = string.Empty;
            UIVisualService.ShowDialog("SetNewPasswordView", new EmployeeModel { Account = accountTB.Text ,PassWord = string.Empty});
        }

        	
        /// <summary>
        /// Connection to the SQLite file at SoyaAppConfig.ConfigDBFilePath; the null checks below
        /// rebuild it from the startup folder plus "/soyaconfig.db" instead.
        /// </summary>
        private SqlConstructor.Sqlite3Helper db = new SqlConstructor.Sqlite3Helper(SoyaAppConfig.ConfigDBFilePath);

        /// <summary>
        /// The remembered entry last picked in the list box, found as last account on load, or
        /// built after a successful login.
        /// </summary>
        public AccountPasswordMap CurrentAccountPasswordMap { 
            get; 
            set; 
        }
        private void InitAccountPwMapList()
        {
            // Starts from an empty list, which stays empty when the query returns no table.
            AccountPasswordMapList_all = new System.Collections.Generic.List<AccountPasswordMap>();

             if (db == null)
            {
                db = new SqlConstructor.Sqlite3Helper(SoyaAppConfig.ConfigDBFilePath);
            }

          
            DataTable dt = db.GetDataTable("select * from accounts", null);

           if (dt != null)
            {
                AccountPasswordMap accountpwMap;
                // Each row becomes one entry; its password is unprotected, and a flag column
                // counts as true only when its text is exactly "1".
                foreach (DataRow dr in dt.Rows) {


                    accountpwMap = new AccountPasswordMap()
                    {
                        Account = dr["Account"].ToString(),
                        Password = UnprotectPassword(dr["Password"].ToString())

                    };
                    if (dr["RememberPW"].ToString() == "1")
                    {
                        accountpwMap.RememberPW = true;
                    }

                    if (dr["IsLastAccount"].ToString() == "1")
                    {
                        accountpwMap.IsLastAccount = true;
                    }
                    AccountPasswordMapList_all.Add(accountpwMap);
                }
            }
           // The first entry flagged as last account is shown; with none, FirstOrDefault gives
           // null and SetCurrentAccountByAccountPasswordMap only clears the password.
           CurrentAccountPasswordMap = AccountPasswordMapList_all.FirstOrDefault(p => p.IsLastAccount == true);
           SetCurrentAccountByAccountPasswordMap(CurrentAccountPasswordMap);
           // The list box shows the filtered collection, not the full list; QueryAccountPwMap
           // refills that same instance, so the box follows its changes.
           accountListBox.ItemsSource = AccountPasswordMapList;
        }


        private void SetCurrentAccountByAccountPasswordMap(AccountPasswordMap accountPasswordMap)
        {
            // The password is cleared on every call, so only a remembered password is put back.
            passwordTB.Password = string.Empty;

            if (accountPasswordMap != null)
            {
                passwordCheckBox.IsChecked = accountPasswordMap.RememberPW;
                // Setting the text raises accountTB_TextChanged when it differs, which refilters
                // the list and calls this method again for the exact match.
                accountTB.Text = accountPasswordMap.Account;
                (this.DataContext as LoginWindowVM).Phone = accountPasswordMap.Account;
                if (accountPasswordMap.RememberPW)
                {
                    passwordTB.Password = accountPasswordMap.Password;
                }
            } 
        }
        public List<AccountPasswordMap> AccountPasswordMapList_all { get; set; }

        private ObservableCollection<AccountPasswordMap> _accountPasswordMapList = new ObservableCollection<AccountPasswordMap>();

        public ObservableCollection<AccountPasswordMap> AccountPasswordMapList
        {
            get { return _accountPasswordMapList; }
            set { _accountPasswordMapList = value; }
        }

        /// <summary>
        /// Keeps the bound collection instance and refills it with entries whose account contains
        /// the text, using ordinal, case-sensitive matching. Example: with 13800001111 and
        /// 13900002222 remembered, "139" leaves one entry, and an empty string leaves both because
        /// every string contains it.
        /// </summary>
        private void QueryAccountPwMap(string option)
        {
            if (AccountPasswordMapList == null)
            {
                AccountPasswordMapList = new ObservableCollection<AccountPasswordMap>();
            }
            else
            {
                AccountPasswordMapList.Clear();
            }

            foreach (AccountPasswordMap item in AccountPasswordMapList_all.Where(p => p.Account.Contains(option)))
            {
                AccountPasswordMapList.Add(item);
            }
        }
        private void accountTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Filter first, then take the entry whose account equals the text exactly; when none
            // matches, the password box is just cleared.
            QueryAccountPwMap((sender as TextBox).Text);

            SetCurrentAccountByAccountPasswordMap(AccountPasswordMapList_all.FirstOrDefault(p => p.Account == (sender as TextBox).Text));

            // The number of matches goes to the view model's AccountListBoxCount.
            if (AccountPasswordMapList != null)
            {
                (this.DataContext as LoginWindowVM).AccountListBoxCount = AccountPasswordMapList.Count;
            }
        }

        private void accountListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, and then only the password is
            // cleared.
            CurrentAccountPasswordMap = (sender as ListBox).SelectedItem as AccountPasswordMap;
            SetCurrentAccountByAccountPasswordMap(CurrentAccountPasswordMap);
        }

        private void SetAccountPwMapListAfterLoginSuccess()
        {
             // A fresh entry replaces any stored one for this account, so its remember flag and
             // password follow the checkbox at this login.
             CurrentAccountPasswordMap = new AccountPasswordMap()
                 {
                      Account = accountTB.Text,
                      IsLastAccount = true
                 };

             // Without the checkbox Password stays null; ProtectPassword and EscapeSqlText pass
             // null through, and string.Format writes it as an empty string.
             if (passwordCheckBox.IsChecked == true)
            {
                CurrentAccountPasswordMap.RememberPW = true;
                CurrentAccountPasswordMap.Password = passwordTB.Password;
            }


            if (AccountPasswordMapList_all != null && CurrentAccountPasswordMap != null)
            {
                // Clearing every flag, dropping all entries with the same account and appending
                // the new one leaves exactly one last account, at the end of the list.
                foreach (var item in AccountPasswordMapList_all)
                {
                    item.IsLastAccount = false;
                }
                AccountPasswordMapList_all.RemoveAll(p => p.Account == CurrentAccountPasswordMap.Account);

                AccountPasswordMapList_all.Add(CurrentAccountPasswordMap);

                // The table is emptied before the inserts, so it ends up holding exactly the
                // entries of the list.
                CleanSoyaconfigDB();
                UpdateSoyaconfigDB();

            }
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal; for example ab'c becomes
        /// ab''c, and null stays null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Encrypts with Windows DPAPI in CurrentUser scope and returns Base64, so only the same
        /// Windows user can decrypt it; null or empty input is returned unchanged.
        /// </summary>
        private static string ProtectPassword(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Reverses ProtectPassword; text that is not Base64 or cannot be decrypted for the current
        /// user is returned as stored, and null or empty comes back unchanged.
        /// </summary>
        private static string UnprotectPassword(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return value;
            }
            catch (CryptographicException)
            {
                return value;
            }
        }

        private void UpdateSoyaconfigDB()
        {

            if (db == null)
            {
                db = new SqlConstructor.Sqlite3Helper(System.Windows.Forms.Application.StartupPath + "/soyaconfig.db");
            }

            foreach (var item in AccountPasswordMapList_all)
            {
                // Booleans are stored as the text "1" or "0", the form InitAccountPwMapList reads
                // back.
                string remeberPw="0", islastAccount="0";
                if (item.RememberPW)
                {
                    remeberPw = "1";
                }

                if (item.IsLastAccount)
                {
                    islastAccount = "1";
                }
                // The insert names no columns, so the four values fill the table's columns in
                // declared order; text values are escaped and the password protected first.
                db.ExecuteNonQuery(string.Format(
                    "insert into accounts values ('{0}','{1}','{2}','{3}')",
                    new object[] { EscapeSqlText(item.Account), EscapeSqlText(ProtectPassword(item.Password)),remeberPw,islastAccount }), null);
            }

           
            
        }

        private void CleanSoyaconfigDB()
        {
            if (db == null)
            {
                db = new SqlConstructor.Sqlite3Helper(System.Windows.Forms.Application.StartupPath + "/soyaconfig.db");
            }

            // Removes every row, so it must run before UpdateSoyaconfigDB, or old rows would stay
            // beside the new ones.
            db.ExecuteNonQuery("delete from accounts", null);
        }
    }
}

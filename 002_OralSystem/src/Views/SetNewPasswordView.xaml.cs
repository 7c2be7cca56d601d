/*
 * Password-reset dialog: a verification code is requested from MessageHelper for the account typed
 * in account_regTB, and a one-second DispatcherTimer counts 60 seconds before the request link
 * returns. Confirming checks the code, the two new passwords and the two required fields, then
 * stores the MD5 of the new password on the EmployeeModel found in DataContext and saves it
 * through EmployeeHelper.SetNewPassword, closing the dialog only on success.
 */
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.ViewModels;
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace OralSystem.Views
{
    /// <summary>
    /// SetNewPasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class SetNewPasswordView : Window
    {
        private int _secordCount = 0;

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
        /// Code from the last request; confirmation needs validateNumTB to match it exactly.
        /// </summary>
        private String validateNumber = "validateNumberFalse";
        DispatcherTimer timer;

        private void Button_Click_Register(object sender, RoutedEventArgs e)
        {

            try
            {
                // Stops with no prompt when AppValidateHelper reports the register grid invalid.
                if (!AppValidateHelper.IsValidDependencyObject(registerGrid))
                {
                    return;
                }

                if (validateNumber == validateNumTB.Text)
                {
                    // ValidatePassword prompts on a mismatch itself, so a mismatch also shows the
                    // prompt in the else branch.
                    if (ValidatePassword() == true)
                    {
                        if (CheckNullValue() == true)
                        {
                            // The account comes from the DataContext model, not from
                            // account_regTB; if DataContext is not an EmployeeModel, nothing is
                            // saved and no message appears.
                            EmployeeModel em = this.DataContext as EmployeeModel;
                            if (em != null)
                            {
                                // The hash replaces PassWord on the model before saving, so the
                                // model holds it even when the save fails.
                                em.PassWord = EncryptedHelper.GetMD5(passwordTB_reg.Password);

                                if (EmployeeHelper.SetNewPassword(em))
                                {
                                    AppPromptHelper.Prompt("密码重置成功！");
                                    this.Close();
                                }
                                else
                                {
                                    AppPromptHelper.Prompt("密码重置失败！");
                                    return;
                                }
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
                // Failures are only logged, under the same message text as the login window's
                // registration.
                LogHelper.CreateLog("注册信息出错", ex);
            }
        }
        public SetNewPasswordView()
        {
            InitializeComponent();

            // The timer is created in the constructor, so a code can be requested as soon as the
            // dialog exists.
            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// Each tick lowers SecordCount by one through its setter until it reaches zero, where
        /// SetSecordCount stops the timer.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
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

        private void TextBlock_validate(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(account_regTB.Text))
            {
                account_regTB.IsReadOnly = true;

                // Passes "SetNewPassword" as the second argument, where the login window's
                // registration passes "notPassword".
                validateNumber = MessageHelper.GetValidateNumber(account_regTB.Text, "SetNewPassword");

                timer.Start();
                // Starting at 60 hides the request link for 60 ticks.
                SecordCount = 60;
            }
        }

        private bool CheckNullValue()
        {
            // Only the account and the new password are required; text of spaces alone counts as
            // empty.
            if (string.IsNullOrEmpty(account_regTB.Text.Trim()) ||
                string.IsNullOrEmpty(passwordTB_reg.Password.Trim()))
            {
                AppPromptHelper.Prompt("信息不完整，请完善信息！");
                return false;
            }
            else
            {
                return true;
            }

        }

        private void passwordTB_reg_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = (PasswordBox)sender;
            PasswordBoxHelper.SetPasswordBoxSelection(passwordBox,
                passwordBox.Password.Length + 1, passwordBox.Password.Length + 1);
        }

    }
}

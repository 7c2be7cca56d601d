/*
 * Registers an account for the EmployeeModel held in DataContext. Clicking the validate text
 * requests a code for the typed account, locks the account box and starts a 60-second countdown. A
 * one-second DispatcherTimer drives the countdown through SecordCount, whose setter updates the
 * countdown text and swaps the link and countdown panels. Registration checks the register grid,
 * the entered code, the two password boxes and empty fields, in that order. It then stores the
 * trimmed account and the MD5 hash of the password, and broadcasts InsertedOrUpdate if the save
 * succeeds.
 */
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;

namespace OralSystem.Views
{
    /// <summary>
    /// ConfigAccountView.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigAccountView : Window
    {
        private int _secordCount;
        private DispatcherTimer timer;
        /// <summary>
        /// Each assignment writes the number to secondCountTB and calls SetSecordCount. At zero or
        /// below, that call shows the link again and stops the timer.
        /// </summary>
        public int SecordCount
        {
            get { return _secordCount; }
            set
            {
                this._secordCount = value;
                this.secondCountTB.Text = _secordCount.ToString();
                this.SetSecordCount(_secordCount);
            }
        }

        public ConfigAccountView()
        {
            this.InitializeComponent();
            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// Decrements once per tick, so a count set to 60 reaches 0 after 60 ticks. That last
        /// assignment stops the timer through the setter, and the guard keeps the count from going
        /// negative.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (this.SecordCount > 0)
            {
                this.SecordCount--;
            }
        }

        /// <summary>
        /// Holds the code MessageHelper returned for the last request; registration compares
        /// validateNumTB's text with it exactly.
        /// </summary>
        private string validateNumber = "validateNumberFalse";
        private void Button_Click_Register(object sender, RoutedEventArgs e)
        {
            try
            {
                if (AppValidateHelper.IsValidDependencyObject(this.registerGrid))
                {
                    if (this.validateNumber == this.validateNumTB.Text)
                    {
                        if (this.ValidatePassword())
                        {
                            if (this.CheckNullValue())
                            {
                                var employee = this.DataContext as EmployeeModel;
                                // If DataContext is not an EmployeeModel, the click ends here with
                                // no prompt.
                                if (employee != null)
                                {
                                    employee.Account = this.account_regTB.Text.Trim();
                                    employee.PassWord = EncryptedHelper.GetMD5(this.passwordTB_reg.Password);
                                    // Other listeners for InsertedOrUpdate are notified only after
                                    // a successful save, and the window closes only in that case.
                                    if (EmployeeHelper.InsertOrUpdate(employee))
                                    {
                                        Messenger.Default.Send<object>(null, AppMessageHelper.AccountMessageTypes.InsertedOrUpdate);
                                        AppPromptHelper.Prompt("注册成功！");
                                        this.Close();
                                    }
                                    else
                                    {
                                        AppPromptHelper.Prompt("注册失败！");
                                    }
                                }
                            }
                        }
                        else
                            AppPromptHelper.Prompt("密码不一致！");
                    }
                    else
                        AppPromptHelper.Prompt("验证码错误！");
                }
            }
            catch (Exception ex)
            {
                // Any exception in the chain is only logged; the user sees no prompt.
                LogHelper.CreateLog("注册信息出错", ex);
            }
        }

        private void TextBlock_validate(object sender, MouseButtonEventArgs e)
        {
            // With an empty account nothing happens. Once a code is requested, the account box
            // stays read-only, since nothing here makes it editable again.
            if (!string.IsNullOrEmpty(this.account_regTB.Text))
            {
                account_regTB.IsReadOnly = true;
                this.validateNumber = MessageHelper.GetValidateNumber(this.account_regTB.Text, "notPassword");
                // The timer starts before SecordCount is set to 60. Its first tick comes a second
                // later, so the display shows 60 first.
                timer.Start();
                this.SecordCount = 60;
            }
        }

        private bool ValidatePassword()
        {
            bool isRight = false;
            if (this.passwordTB_reg.Password == this.passwordTB_reg2.Password)
                isRight = true;
            else
                AppPromptHelper.Prompt("两次密码不一致！");
            return isRight;
        }

        /// <summary>
        /// Reads the property, not the parameter, to decide which of the two elements is visible.
        /// </summary>
        private void SetSecordCount(int _secordCount)
        {
            if (this.SecordCount <= 0)
            {
                this.validateNumberTB.Visibility = System.Windows.Visibility.Visible;
                this.secondCountSP.Visibility = System.Windows.Visibility.Collapsed;
                this.timer.Stop();
            }
            else
            {
                this.validateNumberTB.Visibility = System.Windows.Visibility.Collapsed;
                this.secondCountSP.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private bool CheckNullValue()
        {
            bool isComplete = true;
            if (string.IsNullOrEmpty(this.account_regTB.Text.Trim()) ||
                string.IsNullOrEmpty(this.passwordTB_reg.Password.Trim()))
            {
                AppPromptHelper.Prompt("信息不完整，请完善信息！");
                isComplete = false;
            }
            return isComplete;
        }

        /// <summary>
        /// 设置passwordBox光标到最后面
        /// </summary>
        private void passwordTB_reg_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var pwBox = (PasswordBox)sender;
            // Places the caret after the last character on every password change.
            PasswordBoxHelper.SetPasswordBoxSelection(pwBox, pwBox.Password.Length + 1, pwBox.Password.Length + 1);
        }
    }
}

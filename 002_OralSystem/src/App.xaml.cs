using System.Configuration;
using System.Windows;
using OralSystem.Helpers;

namespace OralSystem
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The backend address comes from App.config, so no run calls the fixed address in so.
            string backend = ConfigurationManager.AppSettings["BackendAddress"];
            if (!string.IsNullOrEmpty(backend))
            {
                so.ReqAndResHelper.Http = backend;
            }
            DispatcherUnhandledException += (sender, args) => LogHelper.CreateLog("未处理的异常", args.Exception);
            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Ends the server session, so the next login is not told the account is logged in.
            try
            {
                LoginHelper.Exit();
            }
            catch (System.Exception ex)
            {
                LogHelper.CreateLog("退出登录失败", ex);
            }
            base.OnExit(e);
        }
    }
}

using MVVM.Commands;
using OralSystem.Helpers;
using GalaSoft.MvvmLight.Messaging;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 齿科筛查视图模型
    /// </summary>
    public class ScreenageRootVM : WorkspaceViewModel
    {

        public ScreenageRootVM()
        {
            InitDataSource();
        }


        private void InitDataSource()
        {
            Messenger.Default.Send<object>(null, AppMessageHelper.ScreenageMessageTypes.Init);
        }


    }
}

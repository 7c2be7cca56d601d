/*
 * Exposes two commands that each open a modal dialog, keyed AddDisposal or AddCharge, through a
 * UIVisualizerService. The constructor registers that service with the static ServiceProvider and
 * then fetches it. Each dialog gets a fresh view model.
 */
using System.Windows.Input;
using MVVM;
using MVVM.Commands;
using MVVM.Interfaces;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 治疗相关数据
    /// </summary>
    public class DisposalInfoVM_old : WorkspaceViewModel
    {
        private IUIVisualizerService uiVisualService;

        public DisposalInfoVM_old()
        {
            // This has to run before any command executes, since both handlers call
            // uiVisualService.
            ViewModelBase.ServiceProvider.RegisterService<IUIVisualizerService>(new UIVisualizerService());
            uiVisualService = base.GetService<IUIVisualizerService>();

        }

        #region AddDisposalCommand
        DelegateCommand addDisposalCommand;
        public ICommand AddDisposalCommand
        {
            get
            {
                // The command is created on first read and then cached, so every binding gets the
                // same instance.
                if (addDisposalCommand == null)
                {
                    addDisposalCommand = new DelegateCommand(this.addDisposal);
                }
                return addDisposalCommand;
            }

        }

        /// <summary>
        /// 添加治疗项目
        /// </summary>
        private void addDisposal()
        {

            // A new AddDisposalVM on each call means its five sample items are rebuilt every time
            // the dialog opens.
            uiVisualService.ShowDialog("AddDisposal", new AddDisposalVM());
        }
        #endregion//AddDisposalCommand

        #region AddChargeCommand
        DelegateCommand addChargeCommand;

        public ICommand AddChargeCommand
        {
            get
            {
                if (addChargeCommand == null)
                {
                    addChargeCommand = new DelegateCommand(this.AddCharge);
                }
                return addChargeCommand;
            }

        }

        private void AddCharge()
        {

            // Follows the same dialog pattern as addDisposal, with an empty AddChargeVM as the
            // dialog's view model.
            uiVisualService.ShowDialog("AddCharge", new AddChargeVM());
        }
        #endregion


    }
}

/*
 * Supplies five identical sample charges for a data grid. On construction it registers a new
 * UIVisualizerService with the static ViewModelBase.ServiceProvider and then reads it back through
 * GetService.
 */
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;
using MVVM;
using MVVM.Interfaces;

namespace OralSystem.ViewModels
{
    public class ChargeDataGridVM : WorkspaceViewModel
    {
        private IUIVisualizerService uiVisualService;

        public ChargeDataGridVM()
        {
            // Registration has to come before the GetService call on the next line, which reads
            // from the same provider.
            ViewModelBase.ServiceProvider.RegisterService<IUIVisualizerService>(new UIVisualizerService());
            uiVisualService = base.GetService<IUIVisualizerService>();
            this.Charges = new ObservableCollection<Charge>();
            // Each row reads DateTime.Now separately, so ChargeTime and BillTime can differ by a
            // few ticks within and across rows. Cost and RealMoney are 8000 in every row.
            Charges.Add(new Charge { State = "正常收费", ChargeTime = DateTime.Now, BillTime = DateTime.Now, Doctor = "小周", Cashier = "赵女士", Cost = 8000, RealMoney = 8000 });
            Charges.Add(new Charge { State = "正常收费", ChargeTime = DateTime.Now, BillTime = DateTime.Now, Doctor = "小周", Cashier = "赵女士", Cost = 8000, RealMoney = 8000 });
            Charges.Add(new Charge { State = "正常收费", ChargeTime = DateTime.Now, BillTime = DateTime.Now, Doctor = "小周", Cashier = "赵女士", Cost = 8000, RealMoney = 8000 });
            Charges.Add(new Charge { State = "正常收费", ChargeTime = DateTime.Now, BillTime = DateTime.Now, Doctor = "小周", Cashier = "赵女士", Cost = 8000, RealMoney = 8000 });
            Charges.Add(new Charge { State = "正常收费", ChargeTime = DateTime.Now, BillTime = DateTime.Now, Doctor = "小周", Cashier = "赵女士", Cost = 8000, RealMoney = 8000 });

        }

        public ObservableCollection<Charge> Charges { get; private set; }
    }
}

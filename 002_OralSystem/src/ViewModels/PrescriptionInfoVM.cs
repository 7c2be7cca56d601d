/*
 * Fills a bindable list with four sample prescriptions, two 已收费 and two 未交费. All have the same
 * doctor and a total price of 2000, and each takes its own DateTime.Now reading.
 */
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;

namespace OralSystem.ViewModels
{
    public class PrescriptionInfoVM : WorkspaceViewModel
    {
        public PrescriptionInfoVM()
        {
            // The setter is private, so views always bind to this one collection; only its items
            // can change.
            Prescriptions = new ObservableCollection<Prescription>();
            Prescriptions.Add(new Prescription { State = "已收费", PreDateTime = DateTime.Now, Doctor = "小周", TotalPrice = 2000, Remark = "特批的" });
            Prescriptions.Add(new Prescription { State = "已收费", PreDateTime = DateTime.Now, Doctor = "小周", TotalPrice = 2000, Remark = "特批的" });
            Prescriptions.Add(new Prescription { State = "未交费", PreDateTime = DateTime.Now, Doctor = "小周", TotalPrice = 2000, Remark = "特批的" });
            Prescriptions.Add(new Prescription { State = "未交费", PreDateTime = DateTime.Now, Doctor = "小周", TotalPrice = 2000, Remark = "特批的" });    
        }

        public ObservableCollection<Prescription> Prescriptions { get; private set; }
    }
}

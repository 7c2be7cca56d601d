/*
 * Builds a fixed in-memory list of five disposal items for binding. Nothing is loaded or saved,
 * and every item is a 诊疗费 priced per 颗.
 */
using System;
using OralSystem.Models;
using System.Collections.ObjectModel;

namespace OralSystem.ViewModels
{
    public class AddDisposalVM : WorkspaceViewModel
    {
        public AddDisposalVM()
        {

            // The collection exists before the items are added and has a private setter, so views
            // keep binding to this one instance. Codes 2001 to 2005 are unique but names repeat,
            // for example 根管治疗 at 1000 and at 600.
            this.Disposals = new ObservableCollection<Disposal>();
            Disposals.Add(new Disposal { Code = 2001, Name = "单面洞", Unit = "颗", Price = 500, Type = "诊疗费" });
            Disposals.Add(new Disposal { Code = 2002, Name = "光固化", Unit = "颗", Price = 200, Type = "诊疗费" });
            Disposals.Add(new Disposal { Code = 2003, Name = "根管治疗", Unit = "颗", Price = 1000, Type = "诊疗费" });
            Disposals.Add(new Disposal { Code = 2004, Name = "根管治疗", Unit = "颗", Price = 600, Type = "诊疗费" });
            Disposals.Add(new Disposal { Code = 2005, Name = "单面洞", Unit = "颗", Price = 150, Type = "诊疗费" });
        }
        public ObservableCollection<Disposal> Disposals { get; private set; }
    }
}

/*
 * An empty view-model base that derives from MVVM.ViewModelBase and adds no members.
 */
using OralSystem;
using MVVM;

namespace OralSystem.ViewModels
{
    public class WorkspaceViewModel : MVVM.ViewModelBase
    {
    }
}

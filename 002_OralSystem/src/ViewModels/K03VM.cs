/*
 * Workspace view model with an empty constructor and no state.
 */
using MVVM;
using MVVM.Commands;
using MVVM.Interfaces;

namespace OralSystem.ViewModels
{
    public class K03VM : WorkspaceViewModel
    {
        public K03VM()
        { }

    }
}

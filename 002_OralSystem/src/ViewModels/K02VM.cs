/*
 * Workspace view model with an empty constructor and no state.
 */
using MVVM;
using MVVM.Commands;
using MVVM.Interfaces;

namespace OralSystem.ViewModels
{
    public class K02VM : WorkspaceViewModel
    {
        public K02VM()
        { }

    }
}

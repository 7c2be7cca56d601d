/*
 * Workspace view model with an empty constructor; it holds no state.
 */
using MVVM;
using MVVM.Interfaces;


namespace OralSystem.ViewModels
{
    public class ExProcessVM:WorkspaceViewModel
    {
        public ExProcessVM()
        { }
    }
}

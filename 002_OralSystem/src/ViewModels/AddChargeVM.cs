/*
 * Workspace view model with only an empty constructor and no state of its own.
 */
namespace OralSystem.ViewModels
{
    public class AddChargeVM : WorkspaceViewModel
    {
        public AddChargeVM()
        {
        }


    }
}

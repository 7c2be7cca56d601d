/*
 * Workspace view model with an empty constructor and no state.
 */
namespace OralSystem.ViewModels
{
    public class G04VM : WorkspaceViewModel
    {
        public G04VM()
        {

        }

    }
}

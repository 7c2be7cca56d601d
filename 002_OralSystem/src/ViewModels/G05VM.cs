/*
 * Workspace view model with an empty constructor and no state.
 */
namespace OralSystem.ViewModels
{
    public class G05VM : WorkspaceViewModel
    {
        public G05VM()
        {
            
        }

    }
}

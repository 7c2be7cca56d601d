/*
 * Workspace view model with an empty constructor and no state.
 */
namespace OralSystem.ViewModels
{
    public class G06VM : WorkspaceViewModel
    {
        public G06VM()
        {
            
        }

    }
}

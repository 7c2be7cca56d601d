/*
 * Workspace view model with an empty constructor and no state.
 */
namespace OralSystem.ViewModels
{
    public class G01VM : WorkspaceViewModel
    {
        public G01VM()
        {
            
        }

    }
}

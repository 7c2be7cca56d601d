/*
 * Workspace view model with an empty constructor and no state.
 */
namespace OralSystem.ViewModels
{
    public class K01VM : WorkspaceViewModel
    {
        public K01VM()
        { }
    }
}

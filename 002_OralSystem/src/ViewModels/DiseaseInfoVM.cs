/*
 * Workspace view model with only an empty constructor and no state.
 */
namespace OralSystem.ViewModels
{
    public class DiseaseInfoVM : WorkspaceViewModel
    {
        public DiseaseInfoVM()
        {

        }

    }
}

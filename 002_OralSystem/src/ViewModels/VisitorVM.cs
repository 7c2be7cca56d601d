/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
    public class VisitorVM:WorkspaceViewModel
    {
        
        public VisitorVM()
        {

        }
    }
}

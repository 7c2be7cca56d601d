/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
    public class T08VM:WorkspaceViewModel
    {
        public T08VM()
        {

        }

    }
}

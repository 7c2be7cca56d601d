/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
    public class T04VM:WorkspaceViewModel
    {
        public T04VM()
        {

        }

    }
}

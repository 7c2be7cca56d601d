/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
    public class T03VM:WorkspaceViewModel
    {
        public T03VM()
        {

        }

    }
}

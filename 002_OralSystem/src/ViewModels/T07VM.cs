/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
    public class T07VM : WorkspaceViewModel
    {
        public T07VM()
        {

        }

    }
}

/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
    public class T01VM:WorkspaceViewModel
    {
        public T01VM()
        {

        }
    }
}

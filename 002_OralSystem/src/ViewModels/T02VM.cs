/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
   public class T02VM:WorkspaceViewModel
    {
       public T02VM()
       {

       }

    }
}

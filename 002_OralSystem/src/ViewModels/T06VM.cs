/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
   public class T06VM:WorkspaceViewModel
    {
       public T06VM()
       {

       }

    }
}

/*
 * Declares a WorkspaceViewModel subclass whose only member is an empty constructor.
 */
namespace OralSystem.ViewModels
{
   public class T05VM:WorkspaceViewModel
    {
       public T05VM()
       {

       }

    }
}

/*
 * Workspace view model whose constructor calls AuthorityHelper.Update with null, then
 * AuthorityHelper.GetInfoFromDB.
 */
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    public class G02VM : WorkspaceViewModel
    {
        public G02VM()
        {
            AuthorityHelper.Update(null);
            AuthorityHelper.GetInfoFromDB();
        }

    }
}

using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 当前库存VM
    /// </summary>
    class CurrentInventoryRootVM : BaseCommandVM_CRUD
    {

    }
}

using OralSystem.Models;

namespace OralSystem.Models
{
    /// <summary>
    /// 收费类型Model类
    /// </summary>
    public class ChargeTypeConfigModel : BaseTypeModel
    {

    }
}

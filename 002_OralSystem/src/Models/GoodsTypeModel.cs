/*
 * Goods category model that adds nothing to its base type model.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class GoodsTypeModel : BaseTypeModel
    {
    }
}

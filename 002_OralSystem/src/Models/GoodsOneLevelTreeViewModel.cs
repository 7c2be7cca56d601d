/*
 * First goods tree level, adding nothing to its base tree level type.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class GoodsOneLevelTreeViewModel : BaseOneLevelTreeViewModel 
    {
    }
}

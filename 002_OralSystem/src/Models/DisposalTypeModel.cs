using GalaSoft.MvvmLight;
using OralSystem.Models;

namespace OralSystem.Models
{
    /// <summary>
    /// 处置类型Model类
    /// </summary>
    public class DisposalTypeModel : BaseTypeModel
    {
              
    }
}

/*
 * Declares the expenditure type model; it adds no members and takes everything from BaseTypeModel.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class ExpendTypeModel : BaseTypeModel
    {
       
    }
}

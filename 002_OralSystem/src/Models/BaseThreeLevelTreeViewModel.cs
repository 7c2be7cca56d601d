/*
 * Leaf level of the three-level tree model; adds nothing to BaseTreeViewModel's selection and
 * title.
 */
namespace OralSystem.Models
{
    /// <summary>
    /// 三级TreeViewItem
    /// </summary>
    public class BaseThreeLevelTreeViewModel : BaseTreeViewModel
    {
        public BaseThreeLevelTreeViewModel()
        {

        }
    }
}

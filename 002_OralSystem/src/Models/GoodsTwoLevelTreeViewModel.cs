/*
 * Second goods tree level that carries the goods configuration; Info raises no change notification
 * when it is replaced.
 */
using GalaSoft.MvvmLight;

namespace OralSystem.Models
{
    public class GoodsTwoLevelTreeViewModel : BaseTwoLevelTreeViewModel 
    {
        private GoodsConfigModel _info;
        public GoodsConfigModel Info
        {
            get { return _info; }
            set { _info = value; }
        }
    }
}

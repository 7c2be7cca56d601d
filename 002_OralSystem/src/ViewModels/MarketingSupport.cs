/*
 * Five marketing statistics view models, each with only an empty constructor and no properties or
 * commands. MarketingSupportRootVM creates one of them per tab.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using OralSystem.Models;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 按病源统计
    /// </summary>
    public class MR_PatientSourceVM : ViewModelBase
    {
        /// <summary>
        /// Derives straight from ViewModelBase, not from the statistics base used by the report
        /// screens.
        /// </summary>
        public MR_PatientSourceVM()
        {
       
        }
    }

    /// <summary>
    /// 项目营销统计
    /// </summary>
    public class MR_SaleProjectVM : ViewModelBase
    {
        public MR_SaleProjectVM()
        {

        }
    }

    /// <summary>
    /// 业务统计
    /// </summary>
    public class MR_SaleTypeVM : ViewModelBase
    {
        public MR_SaleTypeVM()
        {

        }
    }

    /// <summary>
    /// 会员结构统计
    /// </summary>
    public class MR_VIPStructureVM : ViewModelBase
    {
        public MR_VIPStructureVM()
        {

        }
    }

    /// <summary>
    /// 患者分类统计
    /// </summary>
    public class MR_PatientTypeVM : ViewModelBase
    {
        public MR_PatientTypeVM()
        {

        }
    }
}

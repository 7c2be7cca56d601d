/*
 * Builds a two-group tree of today's reservations for a view. One group holds every reservation
 * fetched for today, latest start first. The other holds those whose end time has passed while the
 * status is not "已到达". The tree is rebuilt in the constructor and again after each edit attempt.
 * The selected reservation is found by scanning the loaded list for the CanExcute flag, so
 * selection state lives on the reservation models themselves.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MVVM;
using OralSystem.Helpers;
using OralSystem.Models;
using OralSystem.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 预约的相关信息
    /// </summary>
    public class LatePatientVM : BaseCommandVM_CRUD
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public LatePatientVM()
        {
            InitTreeViewDataSource();
        }
        #endregion

        #region 属性
        /// <summary>
        /// 树形控件绑定的数据源
        /// </summary>
        private ObservableCollection<TreeViewData> treeViewDatas { get; set; }

        /// <summary>
        /// 树形控件绑定的数据源
        /// </summary>
        public ObservableCollection<TreeViewData> TreeViewDatas
        {
            get { return treeViewDatas; }
            set
            {
                treeViewDatas = value;
                // Replacing the whole collection needs this notification, because the view is
                // bound to the property and not to the old collection's contents.
                RaisePropertyChanged("TreeViewDatas");
            }
        }

        /// <summary>
        /// 预约的信息
        /// </summary>
        public ObservableCollection<Reservation_Model> Reservation_ModelList { get; set; }
        #endregion

        #region Override
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="obj"></param>
        protected override void EditCommandCallback(object obj)
        {
            base.EditCommandCallback(obj);
            try
            {
                // Null when no reservation in the loaded list has CanExcute set; the whole edit
                // path is then skipped.
                Reservation_Model reservation = this.GetSelectedReservation_Model();
                if (reservation != null)
                {
                    // 防止直接修改原来的数据
                    var reservation_model = ReflectHelper.Copy(reservation) as Reservation_Model;
                    // The copy is made before the permission check, and the dialog only ever
                    // receives the copy, so it does not write into the listed model directly.
                    if (AuthorityHelper.ValidateAuthority("修改所有的预约信息", "权限不足，请联系管理员！"))
                    {
                        ViewBaseHelper.UIVisualService.ShowDialog("ReservationInfoView", new EditReservationVM()
                        {
                            CurrentInfoModel = reservation_model,
                        });
                    }
                    // The reload runs whether or not permission was granted, and it replaces
                    // Reservation_ModelList with newly fetched models.
                    this.InitTreeViewDataSource();
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("编辑预约出错", ex);
            }
        }
        #endregion

        #region 从数据库获取数据
        /// <summary>
        /// 从数据库或缓存中初始化树形控件的数据源
        /// </summary>
        private void InitTreeViewDataSource()
        {
            try
            {
                // The groups are only added at the end, so an exception partway through leaves an
                // empty tree rather than the previous one; the error is just logged.
                TreeViewDatas = new ObservableCollection<TreeViewData>();

                // 当天的患者信息
                Reservation_ModelList = ReservationHelper.GetDataListFromDB(DateTime.Now, DateTime.Now);

                TreeViewData treeViewData_other = new TreeViewData() { Reservation_ModelList = new ObservableCollection<Reservation_Model>(), Header = "所有预约" };
                TreeViewData treeViewData_late = new TreeViewData() { Reservation_ModelList = new ObservableCollection<Reservation_Model>(), Header = "预约未到" };
                // Sorting happens once here, so both groups share the same descending start-time
                // order, and an item can appear in both groups.
                foreach (var item in Reservation_ModelList.OrderByDescending(p => p.reservation_time_start))
                {
                    treeViewData_other.Reservation_ModelList.Add(item);

                    // The clock time is compared with reservation_time_end as text. At 14:30, an
                    // item ending "14:00" compares greater and counts as late unless it is marked
                    // arrived, while one ending "15:00" does not.
                    if (string.Compare(DateTime.Now.ToString("HH:mm"), item.reservation_time_end)>0
                         && item.reservation_status != "已到达")
                    {
                        treeViewData_late.Reservation_ModelList.Add(item);
                    }
                }
                // Counts are taken after filling, so each header reports the size of its own
                // group.
                treeViewData_other.Count = treeViewData_other.Reservation_ModelList.Count;
                treeViewData_late.Count = treeViewData_late.Reservation_ModelList.Count;
                TreeViewDatas.Add(treeViewData_other);
                TreeViewDatas.Add(treeViewData_late);
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
        }
        #endregion


        // 私有函数
        #region 获得当前选中的预约信息
        /// <summary>
        /// 获得当前选中的预约信息
        /// </summary>
        /// <returns></returns>
        private Reservation_Model GetSelectedReservation_Model()
        {
            // If several reservations carry the flag, FirstOrDefault returns the first one in list
            // order.
            return this.Reservation_ModelList.FirstOrDefault(p => p.CanExcute == true);
        }
        #endregion
    }
}

/*
 * Supplies the reservation-event type list and its edit operations by pointing BaseConfigHelper's
 * base-type methods at the ReservationEvent endpoints. Reads wrap each returned BaseTypeModel in a
 * ReservationEventModel after a leading placeholder entry.
 */
using OralSystem.Models;
using System;
using System.Collections.ObjectModel;

namespace OralSystem.Helpers
{
    public class ReservationConfigHelper : BaseConfigHelper
    {
        public static ObservableCollection<ReservationEventModel> GetDataListFromDB_type(bool isQuery)
        {
            ObservableCollection<ReservationEventModel> dataList = new ObservableCollection<ReservationEventModel>();
            // The placeholder has no TypeID. It reads 全部 for query filters, the event value that
            // ReservationHelper.GetDataListFromDB does not send, and 请选择 for edit forms. An
            // exception leaves only the placeholder plus any types already added.
            if (isQuery)
            {
                dataList.Add(new ReservationEventModel() { TypeName = "全部" });
            }
            else
            {
                dataList.Add(new ReservationEventModel() { TypeName = "请选择" });
            }
            try
            {
                foreach (BaseTypeModel m in ReservationConfigHelper.GetDataListFromDB_BaseType("ReservationEvent/GetInfosDT"))
                {
                    dataList.Add(new ReservationEventModel() { TypeID = m.TypeID, TypeName = m.TypeName });
                }
            }
            catch (Exception err)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", err);
            }
            return dataList;
        }

        /// <summary>
        /// Defaults to the edit-form list, which starts with 请选择.
        /// </summary>
        public static ObservableCollection<ReservationEventModel> GetDataListFromDB_type()
        {
            return GetDataListFromDB_type(false);
        }

        public static bool Delete_type(ReservationEventModel data)
        {
            return BaseConfigHelper.Delete_BaseType(data, "ReservationEvent/Delete");
        }

        public static bool InsertOrUpdate_type(ReservationEventModel data)
        {
            return BaseConfigHelper.InsertOrUpdate_BaseType(data, "ReservationEvent/InsertOrUpdate");
        }
    }
}

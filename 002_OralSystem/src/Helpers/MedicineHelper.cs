/*
 * Builds the prescription medicine list from goods configuration entries of category 处方药品类,
 * obtained through GoodsConfigHelper. Each entry's ID, as text, and its name, specifications,
 * usage, unit, price and remark are copied into a MedicineModel. Any exception is logged and the
 * list built so far is returned, so an empty list can also mean a failure.
 */
using System;
using System.Collections.Generic;
using OralSystem.Models;

namespace OralSystem.Helpers
{
    public class MedicineHelper
    {
        public static List<MedicineModel> GetDataListFromDB()
        {
            List<MedicineModel> LMedicineInfoList = new List<MedicineModel>();
            #region 从数据库获取信息
            try
            {
                var ocml = GoodsConfigHelper.GetDataListFromDB_config("处方药品类"); 
                foreach (var item in ocml)
                {
                    var data = new MedicineModel
                    {
                        MedicineEncode=item.ModelID.ToString(),
                        MedicineName=item.ModelName,
                        Specifications=item.Specifications,
                        DirectionForUse=item.DirectionForUse,
                        Unit=item.ModelUnit,
                        DefaultSalePrice=item.ModelPrice,
                        Remark=item.Remark
                    };

                    LMedicineInfoList.Add(data);
                }
            }
            catch (Exception ex)
            {
                LogHelper.CreateLog("从数据库获取患者信息失败", ex);
            }
            #endregion
            return LMedicineInfoList;
        }
    }
}

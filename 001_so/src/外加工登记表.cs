/*
 * Holds an outsourced-processing record with patient, lab, dates, prices, counts, status and audit
 * fields. No logic ties the values together: 加工天数 is stored on its own rather than computed from
 * 送件日期 and 回件日期. Unset DateTime fields stay at DateTime.MinValue.
 */
using System;

namespace so
{
       public class 外加工登记表
    {
        public int 外加工编号 { get; set; }
        public int 患者编号 { get; set; }
        public string 外加工单位 { get; set; }
        public string 取件人 { get; set; }
        public DateTime 送件日期 { get; set; }
        public DateTime 回件日期 { get; set; }
        public int 加工件数 { get; set; }
        public string 医师 { get; set; }
        public decimal 对患者价格 { get; set; }
        public string 加工单号 { get; set; }
        public decimal 加工厂价 { get; set; }
        public int 加工天数 { get; set; }
        public string 状态 { get; set; }
        public string 登记人 { get; set; }
        public DateTime 登记时间 { get; set; }
        public string 审核人 { get; set; }
        public DateTime 审核时间 { get; set; }
        public string 审核状态 { get; set; }
        public string 备注 { get; set; }
    }
}

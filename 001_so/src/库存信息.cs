/*
 * Holds one stock batch: quantity, batch number, expiry, purchase price and barcode, linked by
 * integer number to a drug and a supplier. 有效期 is DateTime.MinValue when not set.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using System.Web.Script.Serialization;

    
namespace so
{
    public class 库存信息
    {
        public int 库存编号 { get; set; }
        public string 库存名称 { get; set; }
        public int 库存数量 { get; set; }
        public string 批次号 { get; set; }
        public DateTime 有效期 { get; set; }
        public decimal 采购单价 { get; set; }
        public int 药品编号 { get; set; }
        public int 供应商编号 { get; set; }
        public string 条形码 { get; set; }
        public string 备注 { get; set; }
        public string 状态 { get; set; }
    }
}

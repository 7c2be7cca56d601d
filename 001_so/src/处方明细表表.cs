/*
 * Holds one prescription line: quantity, unit price, amount and usage notes, linked to its
 * prescription and drug numbers.
 */
namespace so
{
    public class 处方明细表表
    {
        public int 处方明细 { get; set; }
        public int 处方编号 { get; set; }
        public int 药品编号 { get; set; }
        public int 数量 { get; set; }
        public decimal 单价 { get; set; }
        public decimal 金额 { get; set; }
        public string 使用说明 { get; set; }
        public string 备注 { get; set; }
    }
}

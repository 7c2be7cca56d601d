/*
 * Holds one outsourced-processing detail row: tooth position, content, shade and remark.
 */
namespace so
{
    public class 外加工明细表
    {
        public int 外加工明细 { get; set; }
        public int 外加工编号 { get; set; }
        public string 牙位 { get; set; }
        public string 加工内容 { get; set; }
        public string 色号 { get; set; }
        public string 备注 { get; set; }
    }
}

/*
 * Holds a template outline: number, type, name, status and remark.
 */
namespace so
{
   public class 模版大纲
    {
        public int 模版编号 { get; set; }
        public string 模版类型 { get; set; }
        public string 模版名称 { get; set; }
        public string 模版状态 { get; set; }
        public string 备注 { get; set; }

   }
}

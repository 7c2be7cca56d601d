namespace OralSystem.Helpers
{
    public class ConstHelper
    {

    }

    /// <summary>
    /// 打印模板路径
    /// </summary>
    public class PrintTemplatePath
    {
        /// <summary>
        /// 病例打印
        /// </summary>
        public const string CaseTempalate = "/Print/Case/CaseFlowDoc.xaml";

        /// <summary>
        /// 病例表格打印
        /// </summary>
        public const string CaseAllTempalate = "/Print/Case/CaseFlowDocAll.xaml";

        /// <summary>
        /// 收费打印
        /// </summary>
        public const string ChargeTempalate = "/Print/Charge/ChargeDetailDoc.xaml";

        /// <summary>
        /// 收费表格打印
        /// </summary>
        public const string ChargeAllTempalate = "/Print/Charge/ChargeAllDoc.xaml";
    }

    /// <summary>
    /// 打印配置参数
    /// </summary>
    public class PrintConfigConst
    {
        /// <summary>
        /// 收费打印
        /// </summary>
        public const string ChargeConfig_Subject = "charge";

    }

    /// <summary>
    /// 系统配置
    /// </summary>
    public class SoyaAppConfig
    {
        /// <summary>
        /// 数据库文件路径
        /// </summary>
        public static string ConfigDBFilePath = System.Windows.Forms.Application.StartupPath + "/soyaconfig.db";

        /// <summary>
        /// 配置数据库名
        /// </summary>
        public const string ConfigDBFileName = "soyaconfig.db";
    }
}

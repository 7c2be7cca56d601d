namespace OralSystem.ViewModels
{
    /// <summary>
    /// 主窗口的左上角部分的VM
    /// </summary>
    public class IndexVM : WorkspaceViewModel
    {
    }
}

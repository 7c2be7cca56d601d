/*
 * Gathers the program's message and confirmation prompts: every method hands its text, or a fixed
 * Chinese text, to ts, tss, ok or err of b, and the methods that return bool pass b's result on
 * unchanged. The small classes after AppPromptHelper are further single-method names for b.ts.
 */
namespace OralSystem.Helpers
{
    /// <summary>
    /// The program's prompts, shown through the message-box helpers of b.
    /// </summary>
    public static class AppPromptHelper
    {
        /// <summary>
        /// Drops the bool that b.ts returns; use ts below where the caller needs it.
        /// </summary>
        public static void Prompt(string message)
        {
            b.ts(message);
        }

        public static bool ts(string message)
        {
            return b.ts(message);
        }

        /// <summary>
        /// Shows the message ("b") that the server sent back.
        /// </summary>
        public static void ServerResponseHandler(string message)
        {
            b.ts(message);
        }

        /// <summary>
        /// Goes to b.tss, not b.ts, and returns its result; PromptWithReturn_delete does the same
        /// with a fixed delete question.
        /// </summary>
        public static bool PromptWithReturn(string message)
        {
            return b.tss(message);
        }

        public static bool PromptWithReturn_delete()
        {
            return b.tss("确定要删除吗？");
        }

        /// <summary>
        /// Success texts go to b.ok and failure texts to b.err, while the other fixed texts go to
        /// b.ts.
        /// </summary>
        public static void PromptSaveSuccessfully()
        {
            b.ok("保存成功！");
        }

        public static void PromptSaveFailed()
        {
            b.err("保存失败！");
        }

        public static void DeleteSuccessfully()
        {
            b.ok("删除成功！");
        }

        public static void DeleteFailed()
        {
            b.err("删除失败！");
        }

        public static void PromptNullTreatmentInfo()
        {
            b.ts("请先选择就诊信息！");
        }

        public static void PromptWithNoAuthority()
        {
            b.ts("权限不足，请联系管理员！");
        }

        public static void PromptDeleteNull()
        {
            b.ts("请选择要删除的记录！");
        }
    }

    public static class PopupHelper
    {
        public static void PromptAlert(string message)
        {
            b.ts(message);
        }
    }

    public static class UIHelper
    {
        public static void ShowMsg(string message)
        {
            b.ts(message);
        }
    }

    public static class TipHelper
    {
        public static bool ts(string message)
        {
            return b.ts(message);
        }
    }

    public static class ATip
    {
        public static bool ts(string message)
        {
            return b.ts(message);
        }
    }

    public static class ToasterHelper
    {
        public static void ShowToast(string message)
        {
            b.ts(message);
        }
    }

    /// <summary>
    /// Unlike the static helpers here, ToastHelper must be created before its ts can be called.
    /// </summary>
    public class ToastHelper
    {
        public bool ts(string message)
        {
            return b.ts(message);
        }
    }
}

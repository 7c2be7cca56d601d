/*
 * Plain data holder that pairs an account with its password, a remember-password flag and a
 * last-used-account flag.
 */
namespace OralSystem.Views
{
    /// <summary>
    /// 账号与密码的对应信息
    /// </summary>
    public class AccountPasswordMap
    {
        public string Account { get; set; }

        public string Password { get; set; }

        public bool RememberPW { get; set; }

        public bool IsLastAccount { get; set; }
    }
}

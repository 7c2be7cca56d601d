using System.Text;

namespace OralSystem.Helpers
{
    /// <summary>
    /// 汉字转拼音首字母
    /// </summary>
    public static class ChangeWordEncodeHelper
    {
        // First GB2312 code of each initial A–Z among the level-1 characters (ordered by pinyin);
        // I, U and V start no syllable and share the next letter's code.
        private static readonly int[] areaCodes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481, 55290 };

        private static readonly Encoding gb2312 = Encoding.GetEncoding("gb2312");

        /// <summary>
        /// 获取拼音首字母（大写）；非汉字原样保留，null 得空串
        /// </summary>
        public static string GetFirstPY(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            StringBuilder result = new StringBuilder();
            foreach (char c in text)
            {
                result.Append(GetFirstLetter(c));
            }
            return result.ToString().ToUpper();
        }

        private static char GetFirstLetter(char c)
        {
            byte[] bytes = gb2312.GetBytes(c.ToString());
            if (bytes.Length < 2)
            {
                return c;
            }
            int code = bytes[0] * 256 + bytes[1];
            for (int i = 0; i < 26; i++)
            {
                if (code >= areaCodes[i] && code < areaCodes[i + 1] && areaCodes[i] != areaCodes[i + 1])
                {
                    return (char)('A' + i);
                }
            }
            return c;
        }
    }
}

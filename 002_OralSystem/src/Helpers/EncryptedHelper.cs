/*
 * Hashes a string with MD5 and returns the digest as hyphen-separated uppercase hex pairs, or an
 * empty string if hashing fails.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace OralSystem.Helpers
{
    class EncryptedHelper
    {
        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static String GetMD5(string input)
        {
            string cl = string.Empty;
            try
            {
                // Encoding.Default follows the platform default, so the same text may produce
                // different bytes and hashes elsewhere.
                byte[] bytes = Encoding.Default.GetBytes(input);
                //new一个MD5加密服务提供者
                MD5 md5 = new MD5CryptoServiceProvider();
                // Yields 16 pairs joined by hyphens, 47 characters in all.
                cl = BitConverter.ToString(md5.ComputeHash(bytes));
            }
            catch (Exception)
            {

            }
            // Empty when an exception occurred, such as for null input.
            return cl;
        }
    }
}

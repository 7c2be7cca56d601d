using System;
using System.IO;

/// <summary>
/// Appends errors to a daily log file in the folder log beside the program. Never throws.
/// </summary>
public static class LogHelper
{
    public static void CreateLog(string message = "", Exception ex = null)
    {
        try
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine
                + (ex == null ? string.Empty : ex + Environment.NewLine));
        }
        catch
        {
        }
    }
}

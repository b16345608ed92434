/*
 * Adds or removes a machine-wide Run registry value whose name is the file name without its
 * extension and whose data is the full path given.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace ZalroRia
{
    /// <summary>
    /// 开机自动启动：写入（或删除）注册表 Run 项
    /// </summary>
    public class AutoRunSoftWare
    {
        public static bool SetAutoRun(string fileName, bool isAutoRun)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    // Returns false when the file is missing, even when only removal is asked for.
                    return false;
                }
                RegistryKey run = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                string name = Path.GetFileNameWithoutExtension(fileName);
                if (isAutoRun)
                {
                    run.SetValue(name, fileName);
                }
                else
                {
                    // Passing false means removing a value that is not there is not an error.
                    run.DeleteValue(name, false);
                }
                run.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as lacking rights to write under HKLM, is logged and reported
                // as false.
                Log.BugInfo("设置开机启动失败！", ex.ToString());
                return false;
            }
        }
    }
}

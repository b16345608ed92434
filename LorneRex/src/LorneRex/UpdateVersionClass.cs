/*
 * Overwrites the DisplayVersion value of one fixed uninstall registry entry under
 * HKEY_LOCAL_MACHINE with the program's current version. It tries the native path first and then
 * the Wow6432Node path. It returns true only when an existing, non-empty DisplayVersion was
 * overwritten; otherwise it returns false with a message in Info.
 */
using System;

using Microsoft.Win32;

namespace LorneRex
{
    public class UpdateVersionClass
    {
        public static bool UpdateVersion(ref string Info)
        {
            bool Flag = false;
            RegistryKey key = null;
            try
            {
                // We read uninstall information
                string subKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{3CE85AD9-57A2-44A2-9D07-2DD617F2B1BA}";
                string subKey64 = "Software\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{3CE85AD9-57A2-44A2-9D07-2DD617F2B1BA}";
                // Opened writable so that SetValue can work; opening HKLM for writing without
                // enough rights throws, and the catch turns that into false.
                key = Registry.LocalMachine.OpenSubKey(subKey, true);

                if (key == null)
                {
                    key = Registry.LocalMachine.OpenSubKey(subKey64, true);
                    if (key == null)
                    {
                        Info = "注册表项损坏，找不到版本号！！！";
                        return false;
                    }
                    else
                    {
                        subKey = subKey64;
                    }
                }

                if (key.GetValue("DisplayVersion") == null)
                {
                    Info = "注册表项损坏，找不到版本号！！！";
                    return false;
                }
                else
                {
                    if (key.GetValue("DisplayVersion").ToString() == "")
                    {
                        Info = "注册表损坏，找不到" + Program.Softewarename + "版本号！！！";
                        return false;
                    }
                    else
                    {
                        // A leading 'V' or 'v' is stripped, so "V2.1.0" is stored as "2.1.0".
                        key.SetValue("DisplayVersion", Program.Mixi8Version.TrimStart('V').TrimStart('v'));
                        Flag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Info gets a short message, and the full exception text goes to Log.BugInfo; Flag
                // stays false.
                Info = "更新版本号失败";
                Log.BugInfo("更新版本号失败 !", ex.ToString(), "");
            }
            finally
            {
                // Runs on the early returns too, closing whichever key was opened.
                if (key != null)
                    key.Close();
            }
            return Flag;
        }
    }
}

/*
 * Forces a garbage collection in the current process, then finds the first process named tomcat7
 * and, if its working set exceeds the megabyte limit passed in, asks Windows to trim that working
 * set.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

public class ClearMemory
{
    /// <summary>
    /// 进程优化，清空进程工作集
    /// </summary>
    /// <param name="hwProc">进程句柄</param>
    [DllImport("psapi.dll")]
    private static extern int EmptyWorkingSet(IntPtr hwProc);


    /// <summary>
    /// 内存释放
    /// </summary>
    /// <param name="tomcat7Size">Tomcat7内存上限（MB）</param>
    public static void ClearMemoryMethod(int tomcat7Size)
    {
        //强制释放内存
        GC.Collect();
        GC.WaitForPendingFinalizers();
        //获取本机进程
        Process[] AllProcesses = Process.GetProcesses();
        foreach (Process process in AllProcesses) //遍历进程列表
        {
            if (process.ProcessName.ToLower().Trim() == "tomcat7")
            {
                // Any error reading the size or handle of that process, or trimming it, is
                // swallowed, and the method returns after the first match either way.
                try
                {
                    // WorkingSet64 is in bytes, and two integer divisions by 1024 give whole
                    // megabytes, so 600 MB against a limit of 512 triggers the trim.
                    if (process.WorkingSet64 / 1024 / 1024 > tomcat7Size)
                    {
                        EmptyWorkingSet(process.Handle);
                    }
                }
                catch { }
                return;
            }
        }
    }
}

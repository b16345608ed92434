/*
 * Runs netstat -ano, picks the TCP lines listening on the given port and returns the distinct
 * names of their owning processes, leaving out the process named processName.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace ZalroRia
{
    /// <summary>
    /// 查找占用 TCP 端口的进程：读取 netstat -ano 中在该端口监听的进程号
    /// </summary>
    public class GetNetPort
    {
        /// <summary>
        /// 返回监听该端口的进程名，processName 指定的进程不算在内
        /// </summary>
        public static ArrayList GetTheNetPortProcessName(string port, string processName)
        {
            ArrayList names = new ArrayList();
            Process netstat = new Process();
            netstat.StartInfo.FileName = "netstat";
            netstat.StartInfo.Arguments = "-ano";
            netstat.StartInfo.UseShellExecute = false;
            netstat.StartInfo.CreateNoWindow = true;
            netstat.StartInfo.RedirectStandardOutput = true;
            netstat.Start();
            // Reading all output before WaitForExit keeps netstat from blocking on a full output
            // pipe.
            string output = netstat.StandardOutput.ReadToEnd();
            netstat.WaitForExit();
            foreach (string line in output.Split('\n'))
            {
                // 协议 本地地址 外部地址 状态 PID，如 "TCP 0.0.0.0:8668 0.0.0.0:0 LISTENING 1234"
                string[] cols = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (cols.Length == 5 && cols[0] == "TCP" && cols[1].EndsWith(":" + port) && cols[3] == "LISTENING")
                {
                    try
                    {
                        string name = Process.GetProcessById(int.Parse(cols[4])).ProcessName;
                        // A process listening on both IPv4 and IPv6 yields two matching lines, so
                        // names are de-duplicated.
                        if (name != processName && !names.Contains(name))
                        {
                            names.Add(name);
                        }
                    }
                    catch
                    {
                        //进程已结束
                    }
                }
            }
            return names;
        }
    }
}

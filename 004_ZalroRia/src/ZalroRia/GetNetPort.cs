using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ZalroRia
{
    /// <summary>
    /// 查找占用 TCP 端口的进程（同 netstat -ano）：/proc/net/tcp、tcp6 中处于监听状态的套接字，
    /// 再从各进程的 /proc/&lt;pid&gt;/fd 找到持有它的进程
    /// </summary>
    public class GetNetPort
    {
        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buf, int size);

        /// <summary>
        /// 返回监听该端口的进程名，processName 指定的进程不算在内
        /// </summary>
        public static ArrayList GetTheNetPortProcessName(string port, string processName)
        {
            ArrayList names = new ArrayList();
            ArrayList sockets = new ArrayList();
            foreach (string table in new string[] { "/proc/net/tcp", "/proc/net/tcp6" })
            {
                if (!File.Exists(table))
                {
                    continue;
                }
                foreach (string line in File.ReadAllLines(table))
                {
                    // 列：序号 本地地址(十六进制 IP:端口) 远端地址 状态(0A 为监听) … 第 10 列为 inode
                    string[] cols = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (cols.Length > 9 && cols[3] == "0A"
                        && int.Parse(cols[1].Substring(cols[1].IndexOf(':') + 1), NumberStyles.HexNumber).ToString() == port)
                    {
                        sockets.Add("socket:[" + cols[9] + "]");
                    }
                }
            }
            if (sockets.Count == 0)
            {
                return names;
            }
            byte[] buf = new byte[256];
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    foreach (string fd in Directory.GetFiles("/proc/" + p.Id + "/fd"))
                    {
                        int n = readlink(fd, buf, buf.Length);
                        if (n > 0 && sockets.Contains(Encoding.ASCII.GetString(buf, 0, n)))
                        {
                            if (p.ProcessName != processName && !names.Contains(p.ProcessName))
                            {
                                names.Add(p.ProcessName);
                            }
                            break;
                        }
                    }
                }
                catch
                {
                    //进程已结束
                }
            }
            return names;
        }
    }
}

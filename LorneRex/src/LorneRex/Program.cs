/*
 * Entry point of the updater. It first kills every running process named quasaren, in any letter
 * case. Among all running lornerex processes, it keeps only the one with the earliest start time.
 * It then reads a single argument holding the download address and the version, separated by the
 * 0x03 character. Only when both parts are present does it open FrmMain, which starts the
 * download.
 */
using System;

using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;

namespace LorneRex
{
    static class Program
    {
        public static string Softewarename = "sytaza";
        public static string DownLoadUrl = "";//下载地址
        public static string Mixi8Version = "V2.2.0";//程序版本号
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
       [STAThread]
        static void Main(string[] args)
        {
            ArrayList NamesToKill = new ArrayList();
            NamesToKill.Add("quasaren");

            // The log file prefix is set before any logging can happen in this run.
            Log.FileName = "Update_";

            Process[] processes = Process.GetProcesses();
            ArrayList SameLorneRex = new ArrayList();
            foreach (Process process in processes)
            {
                string name;
                try
                {
                    name = process.ProcessName.ToLower().Trim();
                }
                catch (InvalidOperationException)
                {
                    // Skips a process that exited between the snapshot and the name lookup.
                    continue;//取进程列表后已退出的进程
                }
                if (name == "lornerex")
                {
                    SameLorneRex.Add(process);
                }
                if (NamesToKill.Contains(name))
                {
                    process.Kill();
                }
            }
            // The earliest-started copy survives and every other copy is killed, including this
            // process if it is the newer one. For example, copies started at times 3, 1 and 2
            // leave only the copy started at time 1.
            if (SameLorneRex.Count > 1)
            {
                Process oldProcess = (Process)SameLorneRex[0];
                for (int i = 1; i < SameLorneRex.Count; i++)
                {
                    if (oldProcess.StartTime > ((Process)SameLorneRex[i]).StartTime)
                    {
                        oldProcess = (Process)SameLorneRex[i];
                    }
                }
                foreach (Process p in SameLorneRex)
                {
                    if (p.Id != oldProcess.Id)
                    {
                        p.Kill();
                    }
                }
            }

            if (args.Length > 0)
            {

                // QuasaRen's CheckQuasaRen builds this argument as the zip address, then 0x03,
                // then "V" plus the version. Any other number of parts ends the program without
                // showing a window.
                string[] urlAndVersion = args[0].Split((char)0x03);
                if (urlAndVersion.Length == 2)
                {
                    Mixi8Version = urlAndVersion[1];
                    DownLoadUrl = urlAndVersion[0];
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new FrmMain());
                }
            }



        }
    }
}

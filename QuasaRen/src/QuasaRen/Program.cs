/*
 * Sets up logging and visual styles, initializes the Forms singleton and service IPs, then
 * registers the main form with Forms and runs it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuasaRen
{
    static class Program
    {
        //窗体图标
        public static Icon MyIcon = SystemIcons.Application;

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Log.FileName = "QuasaRen_";
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Forms.Instance().Init();
            GetServiceIP.Instance().GetAllServiceIP();

            FrmMain frm = new FrmMain();
            // Stored before Application.Run, which blocks until the form closes.
            Forms.Instance().MyFrmMain = frm;
            Application.Run(frm);
        }

        //结束程序
        public static void CloseProgam()
        {
            // Kill ends the process at once, skipping normal form closing and shutdown.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }
}

/*
 * Launches the browser window. With no arguments it exits without showing anything. Otherwise
 * args[0] is the address, and a second and third argument, given together, replace the default 665
 * by 513 size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace GarbeFen
{
    static class Program
    {
        /// <summary>
        /// 程序图标（占位图标）
        /// </summary>
        public static Icon MyIcon = SystemIcons.Application;

        /// <summary>
        /// 应用程序的主入口点：GarbeFen.exe 网址 [宽 高]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                return;
            }
            //默认窗口大小
            int width = 665;
            int height = 513;
            if (args.Length >= 3)
            {
                // Both sizes are parsed only when at least three arguments exist, so a lone width
                // argument is ignored; non-numeric values make int.Parse throw before any window
                // opens.
                width = int.Parse(args[1]);
                height = int.Parse(args[2]);
            }

            // The CEF runtime is initialized before the browser form is built and before the
            // message loop starts.
            CefRuntime.Initialize(new CefWebApp());
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmBrower(args[0], width, height));
        }
    }
}

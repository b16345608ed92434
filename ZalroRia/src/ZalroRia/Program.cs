/*
 * Starts the application. A launch without administrator rights starts itself again through the
 * elevation prompt and exits. An elevated launch checks that the framework configuration parses,
 * takes a named mutex so only one copy runs, and then opens the main form. Before the form runs,
 * the configured port is checked for processes using it and the executable is registered for
 * automatic start, and either check can end startup. A second elevated copy instead reads a window
 * handle from a text file beside the executable and posts a message to it.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Threading;

namespace ZalroRia
{
    static class Program
    {


        /// <summary>
        /// Only the second-instance branch of Main calls this; it queues the message and returns
        /// without waiting for it to be handled.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr PostMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Set from the embedded logo in Main before Forms.Instance().Init() runs, so it is null
        /// until then.
        /// </summary>
        public static Icon MyIcon = null;


        /// <summary>
        /// Shown by name in the port-conflict message.
        /// </summary>
        public static string SoftWareName = "sytaza";
        public static string VersionID = "7";
        public static string VersionNumber = "3.0.0";


        /// <summary>
        /// Held in a static field so the mutex stays referenced for the life of the process; a
        /// local variable could be collected while the main form runs.
        /// </summary>
        static Mutex mutex;


        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] Args)
        {



            WindowsIdentity current = WindowsIdentity.GetCurrent();
            Application.EnableVisualStyles();
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal(current);
            // Without administrator rights, the same executable is started again with the "runas"
            // verb and the original arguments joined by spaces.
            if (!windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator))
            {

                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.FileName = Application.ExecutablePath;
                startInfo.Arguments = string.Join(" ", Args);
                startInfo.Verb = "runas";
                try
                {
                    System.Diagnostics.Process.Start(startInfo);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // The user declined the elevation prompt: nothing is started and this copy ends.
                }
                // No message loop is running here, so Main simply returns after this and the
                // non-elevated copy ends.
                Application.Exit();

            }
            else
            {
                // Set before MachineConfig, which logs when it fails.
                Log.FileName = "ZalroRia_";
                // A false result means the configuration could not be parsed, so startup stops
                // here, possibly after a restart has been requested.
                if (!MachineConfig())
                {
                    return;
                }

                // The mutex is created with initial ownership and then waited on for zero
                // milliseconds. The first process gets it and WaitOne returns true at once, while
                // a later process, whose constructor gets no ownership, gets false without
                // blocking.
                mutex = new Mutex(true, "ZalroRia");



                if (mutex.WaitOne(0, false))
                {
                    try
                    {

                        // This must be set before any form is created so that UI-thread exceptions
                        // go to Application_ThreadException instead of the default dialog.
                        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                        Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);





                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);


                        

                        MyIcon = ZalroRia.ImageResources.MyLogo;




                        Forms.Instance().Init();


                        // An empty port value falls back to 8668; otherwise colons are removed, so
                        // ":8080" becomes "8080".
                        string PortNumber = Forms.Instance().PortValue;

                        if (PortNumber == "")
                        {
                            PortNumber = "8668";
                        }
                        else
                        {
                            PortNumber = PortNumber.Replace(":", "");
                        }

                        System.Collections.ArrayList PortArray = GetNetPort.GetTheNetPortProcessName(PortNumber,"tomcat7");//获得占用端口的进程信息

                        // Any process found on the port blocks startup. For example, entries A and
                        // B produce a message listing "A,B" with the trailing comma trimmed, and
                        // then the application exits.
                        if (PortArray.Count > 0)
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            sb.Append("占用" + PortNumber + "端口的进程有：");
                            for (int i = 0; i < PortArray.Count; i++)
                            {
                                sb.Append(PortArray[i].ToString() + ",");
                            }

                            FrmMsgYes frm = new FrmMsgYes(sb.ToString().TrimEnd(',') + " 。\r\n必须结束此进程才能使用" + SoftWareName + "软件！！！");
                            frm.StartPosition = FormStartPosition.CenterScreen;
                            frm.ShowDialog();
                            Application.Exit();
                            return;
                        }



                        // The main form runs only if registering for automatic start succeeds;
                        // otherwise Main returns with no window shown.
                        if (AutoRunSoftWare.SetAutoRun(Application.ExecutablePath, true))
                        {

                            Application.Run(new FrmMain());

                        }

                       



                    }
                    catch (Exception ex)
                    {

                        // Exceptions that escape the startup steps or the message loop on this
                        // thread end up here, unless the ThreadException handler has already taken
                        // them.
                        Log.BugInfo("全局错误", ex.ToString(), "");
                    }


                }
                else
                //找到正在运行的窗口，把它激活
                {

                    // The file is expected to hold a window handle as decimal text. A missing file
                    // or unparsable text is swallowed, so the second copy just exits.
                    try
                    {
                        //读取运行句柄
                        System.IO.FileStream fileStream = new System.IO.FileStream(Application.StartupPath + "\\myhandle.txt", System.IO.FileMode.Open);
                        System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStream, System.Text.Encoding.Default);
                        string handleText = streamReader.ReadToEnd();
                        streamReader.Close();
                        fileStream.Close();

                        PostMessage(new IntPtr(long.Parse(handleText)), 0x0360, 0, 14689);
                    }
                    catch
                    {
                    }

                }
            }
        }



        /// <summary>
        /// Scans every installed service in turn and looks for an exact, case-sensitive name match.
        /// </summary>
        static bool ServiceIsExisted(string serviceName)
        {
            System.ServiceProcess.ServiceController[] services = System.ServiceProcess.ServiceController.GetServices();
            foreach (System.ServiceProcess.ServiceController s in services)
            {
                if (s.ServiceName == serviceName)
                    return true;
            }
            return false;
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Log.BugInfo("", "\r\n----------------错误----------------" + DateTime.Now.ToString() + "\r\n全局错误：\r\n" + e.Exception.ToString(), "");

        }


        /// <summary>
        /// Logs, with a timestamp, exceptions that are not handled on any thread; the process may
        /// still terminate after this handler returns.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {

            Log.BugInfo("", "\r\n----------------错误----------------" + DateTime.Now.ToString() + "\r\n全局错误：\r\n" + ((Exception)e.ExceptionObject).ToString(), "");
        }


        /// <summary>
        /// 解决分析machine.config出错问题
        /// </summary>
        /// <returns></returns>
        public static bool MachineConfig()
        {
            bool parsed = false;
            try
            {
                // An empty HTML file is created if it is absent so that WebRequest.Create has a
                // local path to resolve. Creating the request loads the networking configuration,
                // which throws if machine.config cannot be parsed.
                string tempHtmlFile = System.Windows.Forms.Application.StartupPath + "\\tormetec.html";//运行时的当前应用程序路径

                if (!System.IO.File.Exists(tempHtmlFile))
                {
                    System.IO.FileStream htmlFile = new System.IO.FileStream(tempHtmlFile, System.IO.FileMode.CreateNew);
                    htmlFile.Close();
                }

                System.Net.WebRequest.Create(tempHtmlFile);


                parsed = true;
            }
            catch (Exception ex)
            {
                Log.BugInfo("machine.config分析失败!", ex.ToString(), "");

                int i;
                string path;
                string file;
                // The exception text is searched for the machine.config path and for one of two
                // parser messages. The offsets 31 and 8 are the lengths of those message prefixes
                // up to and including the opening parenthesis, so the substring keeps the text
                // between that parenthesis and the version folder, which is then joined with the
                // Config folder.
                i = ex.ToString().IndexOf(@"v2.0.50727\Config\machine.config");
                int j = ex.ToString().IndexOf("无法识别的配置节 system.serviceModel。 (");
                int k = ex.ToString().IndexOf("缺少根元素。 (");
                if (i > 0 && j > -1)
                {
                    path = ex.ToString().Substring(0, i).Substring(j + 31) + @"\v2.0.50727\Config";
                    file = Application.StartupPath + "\\machine.config";
                    if (System.IO.Directory.Exists(path) && System.IO.File.Exists(file))
                    {
                        // The copy in the startup folder overwrites the framework's file and a new
                        // process is started; this method still returns false, so Main stops.
                        System.IO.File.Copy(file, path + "\\machine.config", true);
                        Application.Restart();
                    }


                }
                if (i > 0 && k > -1)
                {
                    path = ex.ToString().Substring(0, i).Substring(k + 8) + @"\v2.0.50727\Config";
                    file = Application.StartupPath + "\\machine.config";
                    if (System.IO.Directory.Exists(path) && System.IO.File.Exists(file))
                    {
                        System.IO.File.Copy(file, path + "\\machine.config", true);
                        Application.Restart();
                    }


                }


            }
            return parsed;
        }



    }
}

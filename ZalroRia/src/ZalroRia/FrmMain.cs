/*
 * Hosts a tray-resident window that brings up a bundled mysqld and Tomcat, watches them start, and
 * then launches the client program. FrmMain_Load queues CheckServerState on a pool thread. If
 * GetVersion already succeeds, the window shows the started state. Otherwise btnService_Click
 * resets the view, starts the MonitorStartService polling thread and launches mysqld. The mysqld
 * "ready" line on stderr triggers InitMysqlData and then Tomcat, and Tomcat's startup line sets
 * ServerStartup for the monitor to confirm. The state lives in boolean flags shared by the UI
 * thread, pool threads and the process reader threads, so btnService_Click resets them through
 * ServiceStarttingDisplay before every attempt.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using MySql.Data.MySqlClient;
using System.Runtime.InteropServices;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq; 
using System.IO;
using System.Text;
namespace ZalroRia
{
    public partial class FrmMain : CCWin.CCSkinMain
    {
         /// <summary>
         /// Set in btnService_Click just before the monitor thread starts; every elapsed-seconds
         /// figure and the timeout are measured from it.
         /// </summary>
         private DateTime dtStart;
        /// <summary>
        /// Overwritten in the constructor with an absolute path under the parent of the startup
        /// folder, so this initial value is never used.
        /// </summary>
        string Mixi8Path = "../quasaren\\";
        string Tomacat7Path = "tomcat\\bin\\startup.bat";
        string MysqlPath = "mysql\\bin\\mysqld.exe";
        string ProcessNamePath = "C:\\Program Files\\tormetec\\";
        /// <summary>
        /// Built in code rather than the designer; it is added to Controls in the constructor, and
        /// its Visible flag is read by the timers as "a start is in progress".
        /// </summary>
        CCWin.SkinControl.GifBox pbStartingService = new CCWin.SkinControl.GifBox();
        string picPath = "";
        /// <summary>
        /// Set by the stderr handler when a "Server startup in" line arrives after blmysql;
        /// MonitorStartService treats it as the cue to confirm with GetVersion.
        /// </summary>
        bool ServerStartup = false;
        /// <summary>
        /// The value is in seconds and is compared with elapsed seconds since dtStart.
        /// ServiceStarttingDisplay resets it to 1200, and InitMysqlData raises it to 10800 when
        /// scripts run; InitMysqlData runs later in the same attempt, so the larger value stands.
        /// </summary>
        int timeoutTime = 1200;//启动超时设置，默认为20分钟
        /// <summary>
        /// True once mysqld is known to be up, either from its console line or because
        /// btnService_Click found it already running; the Tomcat startup line is ignored until
        /// then.
        /// </summary>
        bool blmysql = false;
        /// <summary>
        /// The "service is up" flag. Setting it ends MonitorStartService with ServiceStarted, lets
        /// timer2 and CheckVersion proceed, and makes both output handlers drop further process
        /// output.
        /// </summary>
        bool bltomacat7 = false;
         
        /// <summary>
        /// Holds whichever process OpenProcess started last; starting Tomcat replaces the reference
        /// to mysqld.
        /// </summary>
        Process myProcess = null;
        bool blTimeOut = false;//启动时，超时标志位
        /// <summary>
        /// InitMysqlData and GetVersion write it; SetLbInfo2, btnService_Click and
        /// MonitorStartService read it.
        /// </summary>
        string MysqlDataState="0";//数据库状态 1无需更新  -1正在更新   空值暂无数据库
        /// <summary>
        /// When set, MonitorStartService reports failure on its next one-second tick, whatever the
        /// elapsed time.
        /// </summary>
        public bool blStopMonitorStartService = false;//停止监视服务启动时
        /// <summary>
        /// Re-entry guard so a timer-driven check and a click cannot run CheckVersion at the same
        /// time; every exit path of CheckVersion clears it.
        /// </summary>
        bool blCheckVersion = false;//正在查询软件是否有更新
        /// <summary>
        /// One-shot latch for timer2, so its post-start actions run once per program run.
        /// </summary>
        bool bltimerStart = true;
        bool blTimer3=true;//每天早上9点检查一遍新版本
        /// <summary>
        /// Reads configuration through Forms.Instance(), rewrites the bundled paths, styles the
        /// skinned form and arms the timers; InitializeComponent must run first because everything
        /// below touches designer controls.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
            // Unless logging is switched on in configuration, the log label is given zero size, so
            // later Visible toggles and text updates never show.
            if (Forms.Instance().isRecordLog!="1")
            {
               rtbLog.Size=new System.Drawing.Size(0, 0);
            }
            notifyIcon1.Visible = true;

            // With this off, worker-thread code that sets control properties directly is not
            // reported, for example btnService_Click setting lbInfo2.Text when it is reached from
            // CheckServerState on a pool thread.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            this.Icon = Program.MyIcon;
            notifyIcon1.Icon = Program.MyIcon;
            notifyIcon1.BalloonTipText = Program.SoftWareName + "服务管理";
            notifyIcon1.BalloonTipTitle = Program.SoftWareName + "服务管理";
            notifyIcon1.Text = Program.SoftWareName + "服务管理";
            tsmiOpenTormetec.Text = "打开" + Program.SoftWareName;
            this.Text = Program.SoftWareName + "服务管理";
            lbIpAddress.Text =""; 
            rtbLog.Text = "";
            // Tray update item, auto-update label and checkbox exist only for this exact name; the
            // label and checkbox are moved off-screen instead of being hidden.
            if (Program.SoftWareName!="sytaza")//根据不同的客户设置界面的显示情况
            {
                tsmiUpdate.Visible = false;
                label1.Location = new System.Drawing.Point(-100, -100);
                cbAutoRunUpdate.Location = new System.Drawing.Point(-100, -100);
            }


            pbStartingService.BackColor = System.Drawing.Color.Transparent;
            pbStartingService.BorderColor = System.Drawing.Color.Transparent;
            pbStartingService.Size = new System.Drawing.Size(202, 202);
            pbStartingService.Name = "pbStartingService";
            pbStartingService.Location = new System.Drawing.Point(188, 78);
            pbStartingService.TabIndex = 6;
            pbStartingService.TabStop = false;
            this.Controls.Add(pbStartingService);

            // This is the parent of the startup folder. For example, "D:\app\ZalroRia" gives
            // "D:\app\", and the bundled paths are built under it.
            ProcessNamePath = Application.StartupPath.Substring(0, Application.StartupPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // Tomcat and mysqld paths become absolute under the parent folder, e.g.
            // "D:\app\tomcat\bin\startup.bat"; btnService_Click compares running mysqld module
            // paths against MysqlPath, so the form must match.
            Tomacat7Path = ProcessNamePath + Tomacat7Path;
            MysqlPath = ProcessNamePath + MysqlPath;
            // Replaces the field's initial relative value completely.
            Mixi8Path = ProcessNamePath + "quasaren" + Path.DirectorySeparatorChar;
            picPath = Application.StartupPath + "\\Image\\";
              
            // Form chrome is set again in code, overriding several designer values such as
            // ShadowColor and BackShade.
            this.Back = ImageResources.bg1;
            this.CanResize = false;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = false;
            this.EffectCaption = CCWin.TitleType.None;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ShowDrawIcon = false;
            this.ShadowColor = System.Drawing.Color.Black;
            this.ShadowWidth = 10;
            this.Special = false;
            this.BackShade = false;

            btnMin.BackColor = System.Drawing.Color.Transparent;
            btnMin.MouseUpImage = ImageResources.xiao;
            btnMin.MouseDownImage = ImageResources.xiao1;

            btnClose.BackColor = System.Drawing.Color.Transparent;
            btnClose.MouseUpImage = ImageResources.guan;
            btnClose.MouseDownImage = ImageResources.guan1;

            pbStartingService.Image = ImageResources.qidong2;

            myPanel1.BackgroundImage = ImageResources.FrontDesk_ico;

            timer2.Enabled = true;//启动后开启定时器
            // Timer3 runs the daily version check. Setting Checked here raises
            // cbAutoRunUpdate_CheckedChanged, which saves "1" back to configuration.
            if (Forms.Instance().AutoRunUpdate=="1")
            {
                cbAutoRunUpdate.Checked = true;
                timer3.Enabled = true;
            }
            else
            {
                timer3.Enabled = false;
            }
            // Memory and IP monitoring only runs when the configured interval is positive. The
            // value is in seconds, e.g. 30 gives a 30000 ms timer, and the timer lives only
            // through its event subscription, as no field holds it.
            if (Forms.Instance().MonitorServiceInterval>0)
            {
                System.Windows.Forms.Timer t1 = new System.Windows.Forms.Timer();
                t1.Interval = Forms.Instance().MonitorServiceInterval * 1000;
                t1.Tick += new EventHandler(t1_Tick);
                t1.Start();
            }
        }
        void t2_Tick(object sender, EventArgs e)
        {
            if (!pbStartingService.Visible && !blTimeOut && MysqlDataState == "1")
            {
                if (!GetVersion())
                {
                    btnService_Click(null, null);
                }
            }
        }
        /// <summary>
        /// Lets another process restore this window by sending one agreed message number and lParam
        /// value to the handle saved in myhandle.txt.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            //以下是让当前程序只能启动一个
            switch (m.Msg)
            {
                // Only this exact message and lParam pair is consumed; the same message number
                // with any other lParam is swallowed without reaching the base class.
                case 0x0360://表示自定义的消息
                    if (m.LParam.ToInt32() == 14689)
                    {
                        notifyIcon1_DoubleClick(null, null);
                    }
                    break;
                default:
                    base.DefWndProc(ref m);//其余消息交由框架类处理
                    break;
            }
        }
       
        void t1_Tick(object sender, EventArgs e)
        {//监视内存
            try
            {
                // Skipped while a start is in progress or after a timeout, so the IP label is not
                // refreshed over the start-up view.
                if (!pbStartingService.Visible && !blTimeOut)
                {
                    lbIpAddress.Text = GetServerIp.GetLocalAllIpInfo();//刷新IP
                    ClearMemory.ClearMemoryMethod(430);//Tomcat7内存超过430MB就清空内存
                }
            }
            catch (Exception ex)
            {
                Log.BugInfo("t1_Tick\r\n", ex.ToString());
            }
        }

        /// <summary>
        /// Wraps the shared check. On success it marks the database as needing no update and sets
        /// bltomacat7, which ends MonitorStartService on its next tick; on failure nothing changes.
        /// </summary>
        public bool GetVersion()
        {
            bool blVersion = false;
            if (Forms.Instance().GetVersion())
            {
                MysqlDataState = "1";//启动时就加载远端数据库的数据
                blVersion = true;
                bltomacat7 = true;
            }
            return blVersion;
        }
        /// <summary>
        /// 开启和系统独立的进程
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="Arguments"></param>
        void OpenProcess(string FilePath, string Arguments)
        {
            //在启动Tomacat7时先杀掉残留的Tomacat7进程，防止端口被占用
            try
            {
                // Comparing against Tomcat7Path is the only way this method tells a Tomcat start
                // from a mysqld start.
                if (FilePath == Tomacat7Path)
                {
                    StopTomcat7();//停止Tomacat服务
                }
                myProcess = new Process();
                // A missing executable is shown in the log label and fails the current attempt on
                // the monitor's next tick, instead of waiting for the timeout.
                if (!File.Exists(FilePath))
                {
                    SetrtbLog("文件不存在：" + FilePath);
                    blStopMonitorStartService = true;
                    return;
                }
                myProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName(FilePath);
                myProcess.StartInfo.FileName = FilePath;
                myProcess.StartInfo.Arguments = Arguments;
                // All three streams are redirected with UseShellExecute off and no window, so
                // console output reaches the two DataReceived handlers line by line on reader
                // threads.
                myProcess.StartInfo.RedirectStandardOutput = true;//我们将读取值
                myProcess.StartInfo.RedirectStandardError = true;
                myProcess.StartInfo.RedirectStandardInput = true;

                //关联监听输出事件   
                myProcess.OutputDataReceived += new System.Diagnostics.DataReceivedEventHandler(myProcess_OutputDataReceived);
                myProcess.ErrorDataReceived += new System.Diagnostics.DataReceivedEventHandler(myProcess_ErrorDataReceived);

                myProcess.StartInfo.UseShellExecute = false;
                myProcess.StartInfo.CreateNoWindow = true;
                myProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                myProcess.Start();
                // Asynchronous reads start only after Start; if either call throws, the catch only
                // logs, and the attempt then ends by timeout.
                myProcess.BeginErrorReadLine();//异步读取
                myProcess.BeginOutputReadLine();
            }
            catch (Exception ex)
            {
                Log.BugInfo("开启进程\r\n" + ex.ToString());
            }
        }

        private delegate void SetrtbLogCallback(string str);
        /// <summary>
        /// Reader threads call this, so it re-enters itself through a blocking Invoke on the UI
        /// thread.
        /// </summary>
        void SetrtbLog(string stext)
        {
            if (rtbLog.InvokeRequired)
            {
                SetrtbLogCallback d = new SetrtbLogCallback(SetrtbLog);
                this.Invoke(d, new object[] { stext });
            }
            else
            {
                // Empty lines are dropped so the last meaningful line stays visible; the label
                // shows one line at a time.
                if (stext!="")
                {                   
                    rtbLog.Text=stext;
                }                
            }
        }
        /// <summary>
        /// Drives the start sequence from stderr, where mysqld --console writes its messages. It
        /// runs on a reader thread, so InitMysqlData and the Tomcat launch also run on that thread.
        /// </summary>
        void myProcess_ErrorDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
            System.Diagnostics.Process process = (System.Diagnostics.Process)sender;
            // After bltomacat7 is set, output from either process is neither displayed nor logged.
            if (e.Data != null && !bltomacat7)
            {
                SetrtbLog(e.Data);//显示日志
                // mysqld counts as ready only when a stderr line starts with "Version:" and
                // contains both "port:" and "MySQL" later in the line.
                if (e.Data.StartsWith("Version:")
                && e.Data.IndexOf("port:") > 0
                && e.Data.IndexOf("MySQL") > 0)
                {
                    blmysql = true;
                    // Any result other than "200" is an error message: it is shown and the attempt
                    // is failed, and Tomcat is not started.
                    string stext = InitMysqlData();
                    if (stext != "200")
                    {
                        SetrtbLog(stext);
                        blStopMonitorStartService = true;
                    }
                    else
                    {
                        //启动Tomacat7
                        OpenProcess(Tomacat7Path, "1");
                    }
                }
                // IndexOf > 0 means the marker must not sit at the very start of the line. The
                // blmysql condition keeps a stray marker from arriving before the database step.
                if (e.Data.IndexOf("Server startup in") > 0 && blmysql)
                {
                    ServerStartup = true;
                }
                Log.BugInfo(process.ProcessName, e.Data);
            }
        }
        /// <summary>
        /// Stdout is only shown and logged; no start decision depends on it.
        /// </summary>
        void myProcess_OutputDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
            System.Diagnostics.Process process = (System.Diagnostics.Process)sender;
            if (e.Data != null && !bltomacat7)
            {
                SetrtbLog(e.Data);//显示日志
                Log.BugInfo(process.ProcessName, e.Data);
            }
        }

        /// <summary>
        /// Minimizing keeps the form in the taskbar, unlike btnClose_Click, which hides it.
        /// </summary>
        private void btnMin_Click(object sender, EventArgs e)
        {
            ShowInTaskbar = true;
            ShowIcon = true;
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// TopMost is switched on for Activate and off again, so the restored window comes to the
        /// front once without staying above other windows.
        /// </summary>
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Activate();
            this.TopMost = false;
        }

        /// <summary>
        /// Closing only hides the form; the process keeps running behind the tray icon.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
            this.Hide();
            GC.Collect();
        }

        private void tsmExit_Click(object sender, EventArgs e)
        {
            if (Forms.Instance().MsgYesOrNo("\r\n \r\n               确定要退出" + Program.SoftWareName + "服务管理吗？", this))
            {
                // The tray icon is disposed before Kill because Kill ends the process at once,
                // without its normal shutdown.
                this.notifyIcon1.Dispose();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
       /// <summary>
       /// Kills every process named "tomcat7"; the try wraps the whole loop, so one failed Kill
       /// skips the rest.
       /// </summary>
       void StopTomcat7()
       {
           try
           {
               System.Diagnostics.Process[] MyProcesses = System.Diagnostics.Process.GetProcessesByName("tomcat7");
               foreach (Process p in MyProcesses)
               {
                   p.Kill();
               }
           }
           catch (Exception ex)
           {
               Log.BugInfo(ex.ToString());
           }
       }
        /// <summary>
        /// A restart is a full new start attempt through btnService_Click.
        /// </summary>
        private void tsmiRestartService_Click(object sender, EventArgs e)
        {
            btnService_Click(null, null);
        }

        private delegate void ServiceStartedCallback();
        /// <summary>
        /// Called from the monitor thread; Invoke blocks until the display update is done, so the
        /// loop breaks only after the UI shows the started state.
        /// </summary>
        public void ServiceStarted()
        {
            if (this.InvokeRequired)
            {
                ServiceStartedCallback d = new ServiceStartedCallback(ServiceStarted);
                this.Invoke(d);
            }
            else
            { 
                ServiceStartedDisplay();
            }
        }
        /// <summary>
        /// Shows the started view with the "open" background on the service panel, hides the retry
        /// button, re-enables the tray menu and shows the version label.
        /// </summary>
        private void ServiceStartedDisplay()
        {
            contextMenuStrip1.Enabled = true;
            tsmiOpenTormetec.Enabled = true;
            tsmiStopService.Enabled = true;
            tsmiRestartService.Enabled = true;
            tsmiUpdate.Enabled = true;
            tsmExit.Enabled = true;
            pbStartingService.Visible = false;
            lbInfo2.Visible = false;
            lbVersion.Visible = true;
            pb1.Visible = true;
            plFrontdesk.BackgroundImage = ImageResources.Bg_Open;
            btnFrontDeskState.Visible = false;
            btnFrontDeskState.Refresh();
            lbIpAddress.Text =GetServerIp.GetLocalAllIpInfo();
            rtbLog.Text = "";
            rtbLog.Visible = false;
            lbIpAddress.Visible = true;
            lbVersion.Visible = true;
            lbVersion.Text = "V" + Program.VersionNumber;
        }

        private delegate void ServiceStarttingCallback();
        /// <summary>
        /// Public entry that marshals to the UI thread the same way ServiceStarted does.
        /// </summary>
        public void ServiceStartting()
        {
            if (this.InvokeRequired)
            {
                ServiceStarttingCallback d = new ServiceStarttingCallback(ServiceStartting);
                this.Invoke(d);
            }
            else
            {
                ServiceStarttingDisplay();
                 
            }
        }
        /// <summary>
        /// Resets every start flag before a new attempt. Without this, a bltomacat7 or
        /// blStopMonitorStartService left over from the last attempt would end the new monitor loop
        /// on its first tick. MysqlDataState is not reset.
        /// </summary>
        private void ServiceStarttingDisplay()
        {
            pb1.Visible = false;
            blTimeOut = false;
            // This runs before InitMysqlData in each attempt, so a longer timeout set by a
            // database upgrade is not lost.
            timeoutTime = 1200;//每次启动默认20分钟，数据库升级时才改为3小时
            blStopMonitorStartService = false;
            pbStartingService.Visible = true;
            lbInfo2.Visible = true;
            lbInfo2.BringToFront();
            rtbLog.Text = "";
            rtbLog.Visible = true;
            contextMenuStrip1.Enabled = false;
            blmysql = false;
            ServerStartup = false;
            bltomacat7 = false;
            lbVersion.Text ="";
            blTimeOut = false;
            plFrontdesk.BackgroundImage = ImageResources.Bg_Stop;
            // The retry button stays visible after a failure, and pressing it starts a new
            // attempt.
            btnFrontDeskState.Visible = true;
            btnFrontDeskState.BringToFront();
            lbIpAddress.Visible=false;            
        }
        private delegate void ServerStartFailedCallback();
        /// <summary>
        /// Failure view: the start spinner is hidden, the service panel is shown and the tray menu
        /// is enabled again, but the "stop" item stays disabled.
        /// </summary>
        private void ServerStartFailedDisplay()
        {
            if (this.InvokeRequired)
            {
                ServerStartFailedCallback d = new ServerStartFailedCallback(ServerStartFailedDisplay);
                this.Invoke(d);
            }
            else
            {
                contextMenuStrip1.Enabled = true;
                tsmiOpenTormetec.Enabled = true;
                tsmiStopService.Enabled = false;
                tsmiRestartService.Enabled = true;
                // Checking for updates is allowed from the tray only if the retry button is
                // hidden, i.e. the service reached the started state before.
                if (!btnFrontDeskState.Visible)        
                {
                    tsmiUpdate.Enabled = true;
                }    
                else
                {
                    tsmiUpdate.Enabled = false;
                }
                pbStartingService.Visible = false;
                lbInfo2.Visible = false;
                tsmExit.Enabled = true;
                
                pb1.Visible = true;
                rtbLog.Visible = false;
                rtbLog.BringToFront();
                lbIpAddress.Visible = true;
                

            }
        }
        private delegate void SetLbInfo2Callback(string str);
        /// <summary>
        /// Rewrites the status text with the elapsed seconds each monitor tick.
        /// </summary>
        private void SetLbInfo2(string stext)
        {//这个方法最常用
            if (lbInfo2.InvokeRequired)
            {
                SetLbInfo2Callback d = new SetLbInfo2Callback(SetLbInfo2);
                this.Invoke(d, new object[] { stext });
            }
            else
            {
                // During an upgrade, "-1" shows the upgrade wording.
                if (MysqlDataState == "-1")
                {
                    lbInfo2.Text = Program.SoftWareName + "数据库升级中，请耐心等待！ " + stext + "秒";
                }
                else
                {
                    // The current wording decides the next one. If lbInfo2 still holds the 1–3
                    // minute text, it is kept. Once the upgrade text has been shown and
                    // MysqlDataState leaves "-1", the text no longer contains it, so from then on
                    // the 3–20 minute text is used.
                    if (lbInfo2.Text.IndexOf("1至3分钟") > 0)
                    {
                        lbInfo2.Text = Program.SoftWareName + "服务启动大约需要1至3分钟，请耐心等待！" + stext + "秒";
                    }
                    else
                    {
                        lbInfo2.Text = Program.SoftWareName + "服务启动大约需要3至20分钟，请耐心等待！" + stext + "秒";
                    } 
                }
                lbInfo2.Refresh();
            }
        }
        /// <summary>
        /// Starts one attempt: resets the view, starts the monitor, then either launches mysqld or,
        /// if the bundled one already runs, goes straight to the database step and Tomcat.
        /// </summary>
        private void btnService_Click(object sender, EventArgs e)
        {
            // This must come before the monitor thread starts, because it clears the flags the
            // monitor loop reads.
            ServiceStartting();
            if (MysqlDataState == "-1")
            {
                lbInfo2.Text = Program.SoftWareName + "数据库升级中，请耐心等待！ ";
            }
            else
            {
                lbInfo2.Text = Program.SoftWareName + "服务启动大约需要1至3分钟，请耐心等待！ ";
            }
            // The monitor is a background thread, so it does not keep the process alive at exit;
            // it starts before any process so dtStart covers the whole attempt.
            Thread t1 = new Thread(MonitorStartService);
            t1.IsBackground = true;
            dtStart = System.DateTime.Now;//开始的时间。超时大约20分钟                     
            t1.Start();

            bool blMysqlRunning = false;//MySql是否开启
            Process[] processes = Process.GetProcesses();//获得当前正在运行的进程
            foreach (Process process in processes)
            {
                // Only a mysqld running from the bundled path counts. A MySQL installed elsewhere
                // is ignored, and the bundled one is started anyway. One run by another account
                // (a service) denies access to its module and is skipped the same way, as is one
                // that has exited since the list was taken.
                try
                {
                    if (process.ProcessName.ToLower().Trim() == "mysqld" && process.MainModule.FileName == MysqlPath)
                    {
                        blMysqlRunning = true;
                        break;
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }

            // When mysqld has to be launched, the database step and Tomcat follow later from its
            // stderr line in myProcess_ErrorDataReceived.
            if (!blMysqlRunning)
            {
                OpenProcess(MysqlPath, "--console");
            }
            else
            {
                // mysqld is already up, so no console line will arrive and the same database step
                // runs here on the caller's thread.
                blmysql = true;
                //mysql已经启动的情况下就直接开始启动Tomacat
                string stext = InitMysqlData();
                if (stext != "200")
                {
                    SetrtbLog(stext);
                    blStopMonitorStartService = true;
                }
                else
                {
                    //启动Tomacat7
                    OpenProcess(Tomacat7Path, "1");
                }  
            }
            
            
        }

        /// <summary>
        /// Polls once a second until success, failure or timeout, and always leaves through
        /// ServiceStarted or ServerStartFailedDisplay.
        /// </summary>
        void MonitorStartService()
        {
           
            while (true)
            {
                Thread.Sleep(1000);
                // Once ServerStartup is set, this block always ends the loop in the same tick. A
                // passing GetVersion, or a failed one while MysqlDataState is "0", leads to
                // success. Otherwise a second GetVersion decides between success and
                // blStopMonitorStartService.
                if (ServerStartup)
                { 
                    if (!GetVersion())
                    {
                        if (MysqlDataState == "0")
                        {
                            bltomacat7 = true;//如果第一次启动就无法获取登录窗口的话，1分钟后GetVersion不会再执行了bltomacat7设为true使程序正常启动 
                        }
                        else
                        {
                            if (!GetVersion())
                            {
                                blStopMonitorStartService = true;
                            }
                        }                       
                    }                    
                }
                // Example: with dtStart at 10:00:00 and now 10:20:01, TotalSeconds is 1201; "F0"
                // shows "1201" and, with the default 1200, the timeout branch fires.
                TimeSpan ts = System.DateTime.Now - dtStart;
                SetLbInfo2(ts.TotalSeconds.ToString("F0"));
                // && binds tighter than ||, so this is (timed out and not yet flagged) or stop
                // requested. Failure is checked before success, so a tick that sets both stop and
                // bltomacat7 reports failure.
                if (ts.TotalSeconds > timeoutTime && !blTimeOut || blStopMonitorStartService)
                {
                    blTimeOut = true;
                    ServerStartFailedDisplay();
                    break;
                }
                if (bltomacat7)
                { 
                      ServiceStarted();break; 
                }
            }
        }

       

        /// <summary>
        /// Launches the client program from the rewritten Mixi8Path. A missing file or a failed
        /// start is reported in a message box and nothing else changes.
        /// </summary>
        private void tsmiOpenTormetec_Click(object sender, EventArgs e)
        {
            if (!File.Exists(Mixi8Path + "QuasaRen.exe"))
            {
                Forms.Instance().MsgYes(Program.SoftWareName + "餐饮软件不存在！请查看以下文件是否存？"+"\r\n"+Mixi8Path+"QuasaRen.exe", this);
                return;
            }
            else
            {
                try
                {
                    // A local Process is used here; the myProcess field for the service processes
                    // keeps its value.
                    Process myProcess = new Process();
                    myProcess.StartInfo.FileName = Mixi8Path + "QuasaRen.exe";
                    myProcess.Start();
                }
                catch (Exception ex)
                {
                    Forms.Instance().MsgYes(ex.Message, this);
                }
            }
        }

        private void cbAutoRunUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbAutoRunUpdate.Checked)
            {
                // Unchecking asks for confirmation through FrmCancelUpdateVersion. If that returns
                // false, the box is re-checked, which raises this handler again and saves "1".
                if (!Forms.Instance().MyShowForm(new FrmCancelUpdateVersion(), this))
                {
                    cbAutoRunUpdate.Checked = true;
                }
            }
            // The setting is saved on every change, but timer3 is only armed or stopped in the
            // constructor, so the change applies at the next launch.
            Forms.Instance().SaveConfigValue("AutoRunUpdate", cbAutoRunUpdate.Checked ? "1" : "0");
        }

        private void lbVersion_Click(object sender, EventArgs e)
        {
            CheckVersion(true);
        }
        /// <summary>
        /// ShowFail controls whether failures are shown in message boxes. Manual clicks pass true;
        /// the timer-driven checks pass false and only log.
        /// </summary>
        void CheckVersion(bool ShowFail)
        {
            // Disk clean-up runs on every call, before any of the guards below can return.
            ClearData();
            if (Program.SoftWareName != "sytaza")
            {//不是咪嘻吧前台不检查更新
                return;
            }
            // Checks proceed only for the one configured software name, when no other check is
            // running, and after the service counts as started.
            if (blCheckVersion)
            {
                return;
            }
            if (!bltomacat7)
            { 
                return;
            }
            blCheckVersion = true;
                    string VersionUrl = "";//新版本的下载地址
                    long FileSize = 0;//文件大小

                    Form f = null;
                    StreamReader reader = null;
                    try
                    {
                        // The current version ID is sent as a query parameter, and the server's
                        // JSON reply decides whether an update exists.
                        HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create( Forms.Instance().DownLoadUrl+ "?oldVersionNum=" + Program.VersionID+"&restId=1");
                        request.Timeout = 6000;
                        request.ReadWriteTimeout = 6000;
                        // Redirects are not followed and both timeouts are 6 s, so an unreachable
                        // server blocks the caller, often the UI thread, for about 6 s before the
                        // catch runs.
                        request.AllowAutoRedirect = false;
                        ServicePointManager.DefaultConnectionLimit = 6000;
                        //网页编码UTF-8
                        reader = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8);
                        
                        string json = reader.ReadToEnd();
                        reader.Close();
                        GC.Collect();
                        //将Json数据转化为C#格式
                        VersionInfo vInfo = new VersionInfo();
                        GetJson.GetNewVersion(json, ref vInfo);

                        // Anything but "200" means no update, or an error. blCheckVersion is
                        // cleared before returning, and the finally block still runs.
                        if (vInfo.statusCode != "200")
                        {
                            if (ShowFail)
                            {
                                Log.BugInfo("检查新版本失败！", json);
                                Forms.Instance().MsgYes(vInfo.message, this);
                            }
                            blCheckVersion = false;
                            return;
                        }
                        FileSize = vInfo.verSize;//文件大小
                        VersionUrl = vInfo.verUrl;//新版本地址
                        // The form returned by Displaydiv is closed in finally whether the dialog
                        // completes or throws.
                        f = Forms.Instance().Displaydiv(this);
                        FrmVersion f1 = new FrmVersion(ProcessNamePath, vInfo.message, vInfo.notes, VersionUrl, FileSize);
                        // When the main window is minimized, the update dialog centres itself on
                        // screen and stays on top; otherwise it is tied to this form as its
                        // parent.
                        if (this.WindowState == FormWindowState.Minimized)
                        {
                            f1.StartPosition = FormStartPosition.CenterScreen;
                            f1.TopMost = true;
                        }
                        else
                        {
                            f1.MyParentForm = this;
                            f1.TopMost = false;
                        }
                        f1.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        if (reader != null)
                        {
                            reader.Close();//读取失败时也关闭连接
                        }
                        Log.BugInfo("检查新版本失败", ex.ToString());
                        if (ShowFail)
                        {
                            Forms.Instance().MsgYes("检查新版本失败!\r\n" + ex.Message, this);
                        }
                    }
                    finally
                    {
                        if (f != null)
                        {
                            f.Close();
                        }
                    }
                    // Reached after success or a caught exception; the only other exit is the
                    // non-"200" return, which clears the flag itself.
                    blCheckVersion = false;
            
        }
        /// <summary>
        /// 更新软件之前先删除长时间的数据，确保用户的程序空间足够升级
        /// </summary>
        void ClearData()
        {
            //清空数据库日志文件
            string dataPath = ProcessNamePath + "mysql\\data";
            // Without the data folder, nothing is deleted anywhere, including the Tomcat logs and
            // backups handled below.
            if (!Directory.Exists(dataPath))
            {
                return; 
            }
            //读取数据库日志文件
            string[] dataFiles = Directory.GetFiles(dataPath, "mysql-bin.*");
            // Holds the extension text of each binary log, e.g. "000012" for "mysql-bin.000012";
            // the index file is excluded.
            System.Collections.ArrayList logNumbers= new  System.Collections.ArrayList();
            foreach (string strFilePath in dataFiles)
            {
                FileInfo f = new FileInfo(strFilePath);
                if (f.Name.ToLower() != "mysql-bin.index")
                {
                    logNumbers.Add(f.Extension.Substring(1));
                }
                
            }
           // The sort compares strings, not numbers, and the last three in that order are kept.
           // Example: five logs .000001 to .000005 give Count-3 = 2, so .000001 and .000002 are
           // deleted.
           logNumbers.Sort();//排序
           if (logNumbers.Count > 3)
           {
               for (int i = 0; i < logNumbers.Count-3; i++)
               {
                   string fileName = dataPath + "\\mysql-bin." + logNumbers[i].ToString();
                   try
                   { 
                       File.Delete(fileName);
                   }
                   catch 
                   { 
                       
                   }
               }
           }
            //读取Tomact日志,只保留当天的，其余全部删除
            string tomactPath = ProcessNamePath + "tomcat\\logs";
            // A missing folder has nothing to delete.
            string[] logFiles = Directory.Exists(tomactPath) ? System.IO.Directory.GetFiles(tomactPath) : new string[0];
            foreach (string strFilePath in logFiles)
            {
                FileInfo f = new FileInfo(strFilePath);
                // Any Tomcat log last written on a date other than today is deleted; files that
                // cannot be deleted are skipped.
                if (f.LastWriteTime.ToString("yyyy-MM-dd")!=DateTime.Now.ToString("yyyy-MM-dd"))
                {
                    try
                    {
                        File.Delete(strFilePath);
                    }
                    catch 
                    {
                        
                    }
                }
            }
            //删除数据备份文件
             string canyinBackup = ProcessNamePath+"canyinBackup";
            // Only sub-folders of the backup folder are considered; files directly inside it are
            // left alone.
            string[] canyinBackupFile = Directory.Exists(canyinBackup) ? System.IO.Directory.GetDirectories(canyinBackup) : new string[0];
            foreach (string strFilePath in canyinBackupFile)
            {
                 DirectoryInfo d = new DirectoryInfo(strFilePath);
                 try
                 {
                     long dTime = 0;
                     // The parse acts as a filter. A folder named "12345", or "a,678" (the part
                     // after the first comma), parses and is deleted. A folder named "backup"
                     // throws, is caught, and is kept.
                     if (d.Name.IndexOf(",") == -1)
                     {
                          dTime = long.Parse(d.Name);
                     }
                     else
                     {
                         dTime =long.Parse(d.Name.Substring(d.Name.IndexOf(",") + 1));
                     }
                     d.Delete(true);
                 }
                 catch 
                 {
                     
                 }
            }

        }
        /// <summary>
        /// 检测服务器状态
        /// </summary>
        void CheckServerState()
        {
            // Runs on a pool thread from FrmMain_Load, so the blocking GetVersion call does not
            // hold up the UI thread.
            Thread.Sleep(20);
            try
            {
                // If the service is already answering, the window goes straight to the started
                // state without launching anything.
                if (GetVersion())   
                {
                    ServiceStarted();
                    bltomacat7 = true;
                    blmysql = true;
                }
                else
                {
                    // Clears the start flags before starting fresh; btnService_Click then runs on
                    // this pool thread and marshals only the calls that use Invoke.
                    ServerStartup = false;
                    bltomacat7 = false;
                    blmysql = false;
                    btnService_Click(null, null);//启动服务
                }
                GC.Collect();
            }
            catch(Exception )
            {
                Log.BugInfo("CheckServerState\r\n");
            }
        }
        
        /// <summary>
        /// Runs every 3 s until the first start completes. It then hides the window, launches the
        /// client, optionally checks for updates, and stops itself, with bltimerStart keeping the
        /// block from running twice.
        /// </summary>
        void timer2_Tick(object sender, EventArgs e)
        {
            try
            {
                if (bltomacat7 && bltimerStart)
                {
                    bltimerStart = false;
                    btnClose_Click(null, null);
                    tsmiOpenTormetec_Click(null, null);
                    if (Forms.Instance().AutoRunUpdate == "1")
                    {
                        CheckVersion(false);
                    }      
                    
                    timer2.Stop(); 
                    
                }
            }
            catch (Exception ex)
            {
               Log.BugInfo("timer2_Tick\r\n",ex.ToString());
            }
        }

        /// <summary>
        /// Brings the local "canyin" database schema up to the program version and returns "200" on
        /// success or an error text. Callers treat any other value as a failed start. It also sets
        /// MysqlDataState and may raise timeoutTime.
        /// </summary>
        public string InitMysqlData()
        {
           // The bundled MySQL is reached on this fixed port on localhost.
           string port = "3309";
            string result = "200";
            MySqlConnection conn = new MySqlConnection("server=localhost;user id=root;port=" + port + ";password=YOUR_DB_PASSWORD;database=canyin;Charset=utf8");
            try
            {
                conn.Open();
                string SQL = "select ver_number from cm_sys_version";
                MySqlDataAdapter myda = new MySqlDataAdapter(SQL, conn);//数据适配器
                DataSet myds = new DataSet();
                myda.Fill(myds);//数据适配器把数据取到myds中
                //-------------------begin 解决同一方法开启多个Mixi8进程时，都执行数据脚本的情况，此处做以下判断：

                if (myds.Tables[0].Rows.Count == 0 && Forms.Instance().dataBaseVersion == Program.VersionNumber)
                { 
                    //cm_sys_version没有数据，且修改前版本为最新版
                    MysqlDataState = "0";//此时是空数据异常情况，程序自动更新表结构
                    // Empty version table while the configured database version already equals the
                    // program version: no scripts are run and the state is "0".
                    return result; 
                }
                string ver_number="";
                if (myds.Tables[0].Rows.Count>0)
                {
                    ver_number=myds.Tables[0].Rows[0][0].ToString();
                }       
                // Scripts run only when the table version and the configured version both differ
                // from the program version. If only the table differs, no branch matches and
                // MysqlDataState keeps its previous value.
                if (Program.VersionNumber != ver_number && Forms.Instance().dataBaseVersion != Program.VersionNumber)
                {
                    
                    bool blBackSql = false;//是否是强制更新，空值要强制更新数据库
                    // An empty table version falls back to the configured version as the starting
                    // point, and the state stays "0" instead of "-1".
                    if (string.IsNullOrEmpty(ver_number))
                    {
                        MysqlDataState = "0";//空值无需更新
                        ver_number = Forms.Instance().dataBaseVersion;
                        blBackSql = true;
                    }
                    if (!blBackSql)
                    { 
                        MysqlDataState = "-1";//有更新
                    }

                    //数据库需要更新
                    timeoutTime = 3600*3;//设置数据库更新时，检查连接的时长为3小时
                    SetrtbLog("正在升级数据库........");
                    MySqlCommand mc = null;
                    string fromVersion = ver_number;
                    //读升级目录
                    string[] updateFiles = Directory.GetFiles(ProcessNamePath + "\\update", "*.xml");
                    // Scripts run in file-name order, so their names must sort in the order they
                    // are to be applied.
                    Array.Sort(updateFiles);
                    foreach (string updateFile in updateFiles)
                    {
                        // The version is the file name without its extension, minus the first
                        // seven characters.
                        string ver = Path.GetFileNameWithoutExtension(updateFile).Substring(7);
                        // Versions are compared as strings, and only scripts newer than
                        // fromVersion run. Example: with fromVersion "2.1", "2.2" runs and "2.0"
                        // is skipped.
                        if (ver.CompareTo(fromVersion) > 0)
                        {
                            SetrtbLog("正在升级数据库版本:V" + ver + " ........");

                            System.Data.DataSet ds = new System.Data.DataSet();
                            ds.ReadXml(updateFile);

                            int k = 1;
                            // Each row of the "line" table holds one SQL statement in its first
                            // column; empty rows are skipped.
                            if (ds.Tables.Contains("line"))
                            {
                                foreach (var row in ds.Tables["line"].Rows)
                                {
                                    if (((System.Data.DataRow)row)[0].ToString() == "")
                                    {
                                        continue;
                                    }
                                    mc = new MySqlCommand(((System.Data.DataRow)row)[0].ToString(), conn);
                                    mc.CommandTimeout = 36000000; //执行时间 
                                    // A failing statement is logged and the rest of the script
                                    // still runs; k counts only statements that succeeded.
                                    try
                                    {
                                        mc.ExecuteNonQuery();
                                        SetrtbLog("正在升级数据库版本:V" + ver + " 第" + k.ToString() + "条数据........");
                                        k++;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.BugInfo("升级脚本：" + ((System.Data.DataRow)row)[0].ToString(), ex.ToString());
                                    }
                                }


                            }
                            // The stored version after each script is the file's version with dots
                            // and underscores removed, e.g. "2.1_3" becomes "213".
                            string strContent = "update cm_sys_version set run_table_sql_version=@ver";
                            mc = new MySqlCommand(strContent, conn);
                            mc.Parameters.AddWithValue("@ver", ver.Replace(".", "").Replace("_", ""));
                            mc.CommandTimeout = 36000000; //执行时间 
                            try
                            {
                                mc.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                Log.BugInfo("升级脚本：" + SQL, ex.ToString());
                            }
                        }
                    }
                    //-----------------begin 解决同一方法开启多个Mixi8进程时，都执行数据脚本的情况
                    if (!blBackSql)
                    {
                        MysqlDataState = "1";//本次更新的数据库已经成功，跳过所有数据库更新
                    }
                    //-------------------------------------------

                    Forms.Instance().SaveConfigValue("DataBaseVersion", Program.VersionNumber);
                }
                else if (Program.VersionNumber == ver_number)
                {
                    MysqlDataState = "1";//程序打开过了，就不会再执行数据库更新
                    Forms.Instance().SaveConfigValue("DataBaseVersion", Program.VersionNumber);
                }
                //------------end 解决同一方法开启多个Mixi8进程时，都执行数据脚本的情况
            }
            catch (Exception ex)
            {
                Log.BugInfo("数据库操作失败!", ex.ToString());
                // Any failure to connect or read the table turns into this message, which the
                // caller shows and uses to fail the start.
                result = "数据库操作失败，请联系客服！";
            }
            finally
            {
                // The connection is closed on every path, including the early "200" return above.
                conn.Close();
            }
            return result;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            //将句柄发给Mixi8FrontDesk程序，以便于Mixi8FrontDesk程序通过句柄启动，停止，重启服务。begin
            try
            {
                // FileMode.Create truncates any earlier file, so it holds only this run's handle
                // as decimal text; any I/O error is ignored and start-up continues.
                System.IO.FileStream fs = new FileStream(Application.StartupPath + "\\myhandle.txt", FileMode.Create);
                StreamWriter sw = new StreamWriter(fs, Encoding.Default);//GB2312
                sw.Write(this.Handle.ToInt64().ToString());
                sw.Close();
                fs.Close();
            }
            catch
            {
            }
            //-------------------------end
            ThreadPool.QueueUserWorkItem(
              delegate
              {
                  // The state check runs off the UI thread so the form can show while GetVersion
                  // and any start attempt are in progress.
                  CheckServerState();
              }
              );
        }

        /// <summary>
        /// Ticks every 60 s. The first tick in hour 9 checks for updates once; the latch re-arms
        /// only in a tick outside hour 9, so 9:00 to 9:59 triggers at most one check.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            try
            {
                //每天早上9点检查新版本
                int nowHour= int.Parse(DateTime.Now.ToString("HH"));
                if (nowHour == 9 && blTimer3)
                {
                    blTimer3 = false;
                    this.CheckVersion(false);
                }
                if (nowHour != 9)
                {
                    blTimer3 = true;
                }
            }
            catch (Exception ex)
            {
                Log.BugInfo("timer3_Tick\r\n", ex.ToString());
            }
        }

        /// <summary>
        /// The retry button triggers the same full restart as the tray menu item.
        /// </summary>
        private void btnFrontDeskState_Click(object sender, EventArgs e)
        {
            tsmiRestartService_Click(null, null);
        }

        /// <summary>
        /// Copies srcPath recursively into aimPath, creating folders as needed and overwriting
        /// files with the same name. Any exception, including an empty aimPath failing on the
        /// last-character check, returns false.
        /// </summary>
        public bool CopyDir(string srcPath, string aimPath)
        {
            try
            {
                // 检查目标目录是否以目录分割字符结束如果不是则添加之
                if (aimPath[aimPath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                    aimPath += System.IO.Path.DirectorySeparatorChar;
                // 判断目标目录是否存在如果不存在则新建之
                if (!System.IO.Directory.Exists(aimPath))
                    System.IO.Directory.CreateDirectory(aimPath);
                // 得到源目录的文件列表，该里面是包含文件以及目录路径的一个数组
                string[] fileList = System.IO.Directory.GetFileSystemEntries(srcPath);
                //遍历所有的文件和目录
                foreach (string file in fileList)
                {
                    //先当作目录处理如果存在这个目录就递归Copy该目录下面的文件

                    if (System.IO.Directory.Exists(file))
                    {
                        // A failure in any sub-folder stops the whole copy and returns false,
                        // leaving what was already copied in place.
                        if (!CopyDir(file, aimPath + System.IO.Path.GetFileName(file)))
                            return false;
                    }
                    //否则直接Copy文件
                    else
                    {
                        //用允许覆盖同名文件
                        System.IO.File.Copy(file, aimPath + System.IO.Path.GetFileName(file), true);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}

/*
 * Exercises the ZalroRia service manager's main window, downloader and helpers using a scratch
 * directory, a loopback file server, a local MySQL process and the registry. Each test instance
 * deletes and recreates a zalroria folder beside the test output, with a DownLoad folder inside.
 * NewMain builds a FrmMain whose config and program path point into that folder, with its start-up
 * timer stopped. Private members are reached by reflection through Get, Set and Call. Answer's
 * timer reads and answers the first modal dialog an action opens. Programs built by MarkingProgram
 * leave a file behind, so WaitFor can prove they were launched.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using Xunit;
using ZalroRia;

namespace Tests
{
    public class ZalroRiaTests : IDisposable
    {
        /// <summary>
        /// Every path a test creates or checks lives under this folder.
        /// </summary>
        readonly string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "zalroria"));
        /// <summary>
        /// Tests put bytes into Files under a path and build download addresses from Url.
        /// </summary>
        readonly LocalServer server = new LocalServer();

        public ZalroRiaTests()
        {
            // Deleting the folder first keeps files from an earlier test, such as config.xml or a
            // "started" mark, out of this one.
            if (Directory.Exists(root)) Directory.Delete(root, true);
            Directory.CreateDirectory(Path.Combine(root, "DownLoad"));
        }

        public void Dispose()
        {
            server.Dispose();
        }

        static object Get(object obj, string name)
        {
            // Only non-public instance fields are searched. A public or missing field makes
            // GetField return null, and the call then throws.
            return obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        static void Set(object obj, string name, object value)
        {
            obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(obj, value);
        }

        static object Call(object obj, string name, params object[] args)
        {
            // Unlike Get and Set, public methods are found too.
            return obj.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(obj, args);
        }

        // The main window over <root>, its config in <root>/config.xml, the start-up timer stopped.
        FrmMain NewMain()
        {
            Forms.Instance().cfg = new Config(Path.Combine(root, "config.xml"));
            // Set to "1" so the auto-update box starts checked.
            Forms.Instance().AutoRunUpdate = "1";
            FrmMain frm = new FrmMain();
            ((System.Windows.Forms.Timer)Get(frm, "timer2")).Stop();
            // Paths the window builds from this value, such as mysql, update, tomcat/logs and
            // canyinBackup, all land under root.
            Set(frm, "ProcessNamePath", root + "/");
            return frm;
        }

        // Runs action; the first modal dialog it opens is read (the text of its controls) and answered.
        static string Answer(DialogResult answer, Action action)
        {
            // Stays null if no modal dialog opens while the action runs.
            string seen = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 300;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Modal)
                    {
                        // Stopping the timer at the first modal form means only one dialog is
                        // answered per call.
                        timer.Stop();
                        seen = "";
                        // Only the dialog's top-level controls are read, one text per line. Nested
                        // controls are not included.
                        foreach (System.Windows.Forms.Control c in f.Controls) seen += c.Text + "\n";
                        f.DialogResult = answer;
                        return;
                    }
                }
            };
            timer.Start();
            // The action returns only after its dialog has been answered and closed.
            action();
            timer.Stop();
            return seen;
        }

        // A program that leaves the file "started" beside itself.
        string MarkingProgram(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            CompilerParameters options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = path };
            // Compilation errors would fail the test here rather than surface later as a missing
            // mark.
            Assert.Empty(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class P { static void Main() { System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + \"started\", \"\"); } }").Errors);
            return Path.Combine(Path.GetDirectoryName(path), "started");
        }

        static bool WaitFor(string file)
        {
            // Polls up to 150 × 200 ms = 30 s.
            for (int i = 0; i < 150 && !File.Exists(file); i++) Thread.Sleep(200);
            return File.Exists(file);
        }

        [Fact]
        public void StartFindsWhoHoldsTheConfiguredPort()
        {
            // This process holds the port, so the lookup should report the test process itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            File.WriteAllText(Path.Combine(Application.StartupPath, "config.xml"), "<config><Port value=\":" + port + "\" /><MonitorServiceInterval value=\"30\" /></config>");
            Forms.Instance().Init();
            Assert.Equal(30, Forms.Instance().MonitorServiceInterval);
            string me = Process.GetCurrentProcess().ProcessName;
            Assert.True(GetNetPort.GetTheNetPortProcessName(Forms.Instance().PortValue.Replace(":", ""), "tomcat7").Contains(me));
            Assert.Empty(GetNetPort.GetTheNetPortProcessName(port, me));
            listener.Stop();
            Assert.Empty(GetNetPort.GetTheNetPortProcessName(port, "tomcat7"));
        }

        [Fact]
        public void AutoRunWritesAndRemovesTheRunValue()
        {
            string exe = Path.Combine(root, "ZalroRiaTest.exe");
            File.WriteAllText(exe, "");
            // The Run value is named after the file without its extension. A missing file makes
            // SetAutoRun return false.
            Assert.True(AutoRunSoftWare.SetAutoRun(exe, true));
            using (RegistryKey run = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                Assert.Equal(exe, run.GetValue("ZalroRiaTest"));
            Assert.True(AutoRunSoftWare.SetAutoRun(exe, false));
            using (RegistryKey run = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                Assert.Null(run.GetValue("ZalroRiaTest"));
            Assert.False(AutoRunSoftWare.SetAutoRun(Path.Combine(root, "missing.exe"), true));
        }

        [Fact]
        public void InitMysqlDataRunsTheNewerScriptsOnce()
        {
            string mysqld = Path.Combine(root, "mysql", "bin", "mysqld.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(mysqld));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "stubs", "mysqld.exe"), mysqld);
            Directory.CreateDirectory(Path.Combine(root, "update"));
            // The 2.8.0 script is expected to be skipped, so t_old must never appear.
            File.WriteAllText(Path.Combine(root, "update", "canyin_2.8.0.xml"), "<root><line>CREATE TABLE t_old (id INT)</line></root>");
            // The 3.0.0 script mixes in an insert into a missing table and an empty line. Its
            // later statements must still run.
            File.WriteAllText(Path.Combine(root, "update", "canyin_3.0.0.xml"), "<root><line>CREATE TABLE t_new (id INT)</line><line>INSERT INTO t_missing VALUES (1)</line>"
                + "<line></line><line>INSERT INTO t_new VALUES (1)</line><line>UPDATE cm_sys_version SET ver_number = '3.0.0'</line></root>");
            Process server = Process.Start(new ProcessStartInfo("bash", "\"" + mysqld + "\" --console") { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                string line;
                // Reads stderr until the server reports its version on port 3309. If the stream
                // ends first, line stays null and the assert fails.
                while ((line = server.StandardError.ReadLine()) != null && !(line.StartsWith("Version:") && line.Contains("port: 3309"))) { }
                Assert.NotNull(line);
                FrmMain frm = NewMain();
                // An empty database version means every update script is a candidate.
                Forms.Instance().dataBaseVersion = "";
                Assert.Equal("200", frm.InitMysqlData());
                // The second call must not re-run the script, so t_new still has exactly one row.
                Assert.Equal("200", frm.InitMysqlData());
                Assert.Equal("3.0.0", new Config(Path.Combine(root, "config.xml")).ReadString("DataBaseVersion", "value"));
                using (MySqlConnection conn = new MySqlConnection("server=127.0.0.1;user id=root;port=3309;password=YOUR_DB_PASSWORD;database=canyin"))
                {
                    conn.Open();
                    Assert.Equal(1L, new MySqlCommand("select count(*) from t_new", conn).ExecuteScalar());
                    // The version 3.0.0 is stored without its dots, as "300".
                    Assert.Equal("300", new MySqlCommand("select run_table_sql_version from cm_sys_version", conn).ExecuteScalar());
                    Assert.Equal(0L, new MySqlCommand("select count(*) from information_schema.tables where table_name = 't_old'", conn).ExecuteScalar());
                }
            }
            finally
            {
                // Kills the server even when an assert fails, so it does not keep port 3309.
                server.Kill();
            }
        }

        [Fact]
        public void StartFailsWithoutMysqldOrTheDatabase()
        {
            FrmMain frm = NewMain();
            // With mysqld missing, the log label names the file and the monitor's restart flag is
            // set.
            Call(frm, "OpenProcess", Path.Combine(root, "mysql", "bin", "mysqld.exe"), "--console");
            Assert.Equal("文件不存在：" + Path.Combine(root, "mysql", "bin", "mysqld.exe"), ((Label)Get(frm, "rtbLog")).Text);
            Assert.True(frm.blStopMonitorStartService);
            // No database answers, so the failure text is returned.
            Assert.Equal("数据库操作失败，请联系客服！", frm.InitMysqlData());
        }

        [Fact]
        public void OpenStartsTheClientOrNamesItsPath()
        {
            FrmMain frm = NewMain();
            // By default the client path is a quasaren folder beside the program's own folder.
            Assert.Equal(Path.GetDirectoryName(Application.StartupPath) + "/quasaren/", Get(frm, "Mixi8Path"));
            Set(frm, "Mixi8Path", root + "/quasaren/");
            // The client does not exist yet, so the dialog names its path. The dialog is answered
            // Yes.
            string seen = Answer(DialogResult.Yes, delegate { Call(frm, "tsmiOpenTormetec_Click", null, EventArgs.Empty); });
            Assert.Contains(root + "/quasaren/QuasaRen.exe", seen);
            string mark = MarkingProgram(Path.Combine(root, "quasaren", "QuasaRen.exe"));
            // The marking program now sits at the client path, so this click launches it.
            Call(frm, "tsmiOpenTormetec_Click", null, EventArgs.Empty);
            Assert.True(WaitFor(mark));
        }

        [Fact]
        public void UpdateCheckShowsTheNewVersion()
        {
            // The reply's message carries the version, verUrl points at this server, and verSize
            // is 4.
            server.Files["/cloud/getNewVersion"] = Encoding.UTF8.GetBytes("{\"statusCode\":\"200\",\"message\":\"3.0.1\",\"dataMap\":{\"notes\":\"修正\",\"verUrl\":\""
                + server.Url + "/setup.exe\",\"verSize\":4}}");
            // A file with the 4 bytes that verSize names is already in DownLoad.
            File.WriteAllText(Path.Combine(root, "DownLoad", "setup.exe"), "1234");
            Forms.Instance().DownLoadUrl = server.Url + "/cloud/getNewVersion";
            FrmMain frm = NewMain();
            Set(frm, "bltomacat7", true);
            // Called with false, the prompt shows the new version, its notes and the upgrade
            // button; it is cancelled.
            string seen = Answer(DialogResult.Cancel, delegate { Call(frm, "CheckVersion", false); });
            Assert.Contains("检测到新版本3.0.1，是否下载升级？", seen);
            Assert.Contains("修正", seen);
            Assert.Contains("立即升级", seen);

            // A 304 reply means no newer version, and with true that message is shown.
            server.Files["/cloud/getNewVersion"] = Encoding.UTF8.GetBytes("{\"statusCode\":\"304\",\"message\":\"当前已是最新版本\",\"dataMap\":{}}");
            Assert.Contains("当前已是最新版本", Answer(DialogResult.Yes, delegate { Call(frm, "CheckVersion", true); }));
        }

        [Fact]
        public void DownLoadResumesAndStartsTheInstaller()
        {
            string mark = MarkingProgram(Path.Combine(root, "build", "setup.exe"));
            byte[] body = File.ReadAllBytes(Path.Combine(root, "build", "setup.exe"));
            server.Files["/setup.exe"] = body;
            string file = Path.Combine(root, "DownLoad", "setup.exe");
            // Only the first 3 bytes are present. The download must continue from there, so the
            // final file has to equal the full body.
            File.WriteAllBytes(file, new byte[] { body[0], body[1], body[2] });
            FrmDownLoad frm = new FrmDownLoad(server.Url + "/setup.exe", file, body.Length, "3.0.1");
            // The mark appears beside the downloaded copy, which proves the installer was started
            // from DownLoad.
            Assert.True(WaitFor(Path.Combine(root, "DownLoad", "started")));
            Assert.Equal(body, File.ReadAllBytes(file));
        }

        [Fact]
        public void ClearDataTrimsLogsAndBackups()
        {
            // Date-named backup folders, including the one with a comma, are expected to go, while
            // "keep" stays.
            foreach (string dir in new string[] { "mysql/data", "tomcat/logs", "canyinBackup/20240101", "canyinBackup/db,20240102", "canyinBackup/keep" })
                Directory.CreateDirectory(Path.Combine(root, dir));
            // Of five binary logs, the two oldest go, and the newest three plus the index stay.
            foreach (string ext in new string[] { "000001", "000002", "000003", "000004", "000005", "index" })
                File.WriteAllText(Path.Combine(root, "mysql/data/mysql-bin." + ext), "");
            File.WriteAllText(Path.Combine(root, "tomcat/logs/old.log"), "");
            // A log two days old is removed, while one written today stays.
            File.SetLastWriteTime(Path.Combine(root, "tomcat/logs/old.log"), DateTime.Now.AddDays(-2));
            File.WriteAllText(Path.Combine(root, "tomcat/logs/today.log"), "");
            Call(NewMain(), "ClearData");
            string[] left = Array.ConvertAll(Directory.GetFiles(Path.Combine(root, "mysql/data")), Path.GetFileName);
            Array.Sort(left, StringComparer.Ordinal);
            Assert.Equal(new string[] { "mysql-bin.000003", "mysql-bin.000004", "mysql-bin.000005", "mysql-bin.index" }, left);
            Assert.False(File.Exists(Path.Combine(root, "tomcat/logs/old.log")));
            Assert.True(File.Exists(Path.Combine(root, "tomcat/logs/today.log")));
            Assert.Equal(new string[] { Path.Combine(root, "canyinBackup/keep") }, Directory.GetDirectories(Path.Combine(root, "canyinBackup")));
            // Without tomcat/logs the backups are still trimmed; without canyinBackup too nothing fails.
            Directory.Delete(Path.Combine(root, "tomcat"), true);
            // This new dated backup must be removed even though tomcat/logs is gone.
            Directory.CreateDirectory(Path.Combine(root, "canyinBackup/20240103"));
            Call(NewMain(), "ClearData");
            Assert.Equal(new string[] { Path.Combine(root, "canyinBackup/keep") }, Directory.GetDirectories(Path.Combine(root, "canyinBackup")));
            Directory.Delete(Path.Combine(root, "canyinBackup"), true);
            // Nothing is asserted; the call must simply not throw.
            Call(NewMain(), "ClearData");
        }

        [Fact]
        public void UncheckingAutoUpdateAsksAndSavesTheChoice()
        {
            FrmMain frm = NewMain();
            CheckBox box = (CheckBox)Get(frm, "cbAutoRunUpdate");
            // Answering No keeps the box checked and leaves "1" in the config.
            Assert.Contains("确定要取消吗", Answer(DialogResult.No, delegate { box.Checked = false; }));
            Assert.True(box.Checked);
            Assert.Equal("1", new Config(Path.Combine(root, "config.xml")).ReadString("AutoRunUpdate", "value"));
            // Answering Yes clears the box and saves "0".
            Answer(DialogResult.Yes, delegate { box.Checked = false; });
            Assert.False(box.Checked);
            Assert.Equal("0", new Config(Path.Combine(root, "config.xml")).ReadString("AutoRunUpdate", "value"));
        }

        [Fact]
        public void MonitorRefreshesTheAddressLine()
        {
            FrmMain frm = NewMain();
            // The monitor tick is called directly, and the label must show the same text
            // GetLocalAllIpInfo returns.
            Call(frm, "t1_Tick", null, EventArgs.Empty);
            Assert.Equal(GetServerIp.GetLocalAllIpInfo(), ((Label)Get(frm, "lbIpAddress")).Text);
        }
    }
}

/*
 * Exercises the LorneRex updater against a LocalServer, in a scratch folder named lorne beside the
 * test output. xUnit makes a new instance per test, so each test starts with an emptied folder
 * holding only QuasaRen. Dispose stops the server and puts back the DisplayVersion that the
 * constructor read from the uninstall key under HKEY_LOCAL_MACHINE. One test runs the updater as a
 * separate mono process over a full update. The others drive FrmMain in this process through
 * reflection, or call DownLoadFile directly.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class LorneRexTests : IDisposable
    {
        const string UninstallKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{3CE85AD9-57A2-44A2-9D07-2DD617F2B1BA}";
        readonly string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "lorne"));
        readonly LocalServer server = new LocalServer();
        /// <summary>
        /// Null when the key had no DisplayVersion; CreateSubKey in the constructor makes the key
        /// if it is missing, so Dispose then deletes it again.
        /// </summary>
        readonly object savedVersion;

        public LorneRexTests()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey))
                savedVersion = key.GetValue("DisplayVersion");
            if (Directory.Exists(root)) Directory.Delete(root, true);
            Directory.CreateDirectory(Path.Combine(root, "QuasaRen"));
        }

        public void Dispose()
        {
            server.Dispose();
            SetVersion(savedVersion == null ? null : savedVersion.ToString());
        }

        static void SetVersion(string version)
        {
            // Null removes the whole key; false skips the exception when the key is already gone.
            if (version == null)
                Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
            else
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey))
                    key.SetValue("DisplayVersion", version);
        }

        static string GetVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey))
                return key == null ? null : (string)key.GetValue("DisplayVersion");
        }

        byte[] Zip(params string[] nameAndText)
        {
            MemoryStream ms = new MemoryStream();
            using (ZipOutputStream zip = new ZipOutputStream(ms))
            {
                for (int i = 0; i < nameAndText.Length; i += 2)
                {
                    zip.PutNextEntry(new ZipEntry(nameAndText[i]));
                    byte[] data = nameAndText[i + 1].StartsWith("@") ? File.ReadAllBytes(nameAndText[i + 1].Substring(1)) : Encoding.UTF8.GetBytes(nameAndText[i + 1]);
                    zip.Write(data, 0, data.Length);
                }
            }
            // Disposing the zip stream writes the archive's directory and closes the memory
            // stream; ToArray still works on a closed MemoryStream.
            return ms.ToArray();
        }

        [Fact]
        public void UpdateReplacesTheClientSetsTheVersionAndStartsIt()
        {
            // The new client: a program that leaves a mark beside itself when it starts.
            string client = Path.Combine(root, "client.exe");
            CompilerParameters options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = client };
            Assert.Empty(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class P { static void Main() { System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + \"started\", \"\"); } }").Errors);
            // Large enough that the download takes many reads while the window paints.
            byte[] big = new byte[400000];
            new Random(2).NextBytes(big);
            File.WriteAllBytes(Path.Combine(root, "big.bin"), big);
            // The archive holds the compiled client as QuasaRen.exe, the large file, and a file in
            // a subfolder. It also holds a LorneRex.exe that must not overwrite the running
            // updater, and an entry whose path climbs above its folder.
            server.Files["/canyin-frontdesk/static/QuasaRenV3.0.1.zip"] = Zip("QuasaRen/QuasaRen.exe", "@" + client, "QuasaRen/big.bin", "@" + Path.Combine(root, "big.bin"),
                "QuasaRen/sub/readme.txt", "new", "QuasaRen/LorneRex.exe", "not replaced", "../outside.txt", "escaped");
            string dir = Path.Combine(root, "QuasaRen");
            // The updater runs from the QuasaRen folder, so its exe and the libraries are copied
            // beside it.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                if (file.EndsWith(".dll") || file.EndsWith("LorneRex.exe"))
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            SetVersion("3.0.0");

            // The url and the version travel in one quoted argument, joined by a space and a
            // control character.
            ProcessStartInfo start = new ProcessStartInfo("mono", "LorneRex.exe \"" + server.Url + "/canyin-frontdesk/static/QuasaRenV3.0.1.zip \x03V3.0.1\"");
            start.WorkingDirectory = dir;
            start.UseShellExecute = false;
            using (Process updater = Process.Start(start))
                Assert.True(updater.WaitForExit(60000));

            Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "sub", "readme.txt")));
            Assert.Equal(big, File.ReadAllBytes(Path.Combine(dir, "big.bin")));
            Assert.NotEqual("not replaced", File.ReadAllText(Path.Combine(dir, "LorneRex.exe")));
            // The entry named ../outside.txt must not be written into the folder above root.
            Assert.False(File.Exists(Path.Combine(root, "..", "outside.txt")));
            // The version is stored without the leading V of V3.0.1.
            Assert.Equal("3.0.1", GetVersion());
            // The mark may appear after the updater exits, so it is polled for up to 100 rounds of
            // 200 ms, 20 seconds in all.
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(dir, "started")); i++) Thread.Sleep(200);
            Assert.True(File.Exists(Path.Combine(dir, "started")));
        }

        static object Field(object form, string name)
        {
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static LorneRex.FrmMain StartUpdater(string url)
        {
            // Program is found by name, and its static DownLoadUrl and Mixi8Version are set before
            // FrmMain is made.
            Type program = typeof(LorneRex.FrmMain).Assembly.GetType("LorneRex.Program");
            program.GetField("DownLoadUrl").SetValue(null, url);
            program.GetField("Mixi8Version").SetValue(null, "V3.0.1");
            LorneRex.FrmMain frm = new LorneRex.FrmMain();
            frm.Show();
            Button close = (Button)Field(frm, "btnClose");
            // An enabled close button marks the end of the attempt. Messages are pumped so that
            // updates posted to the form run, for at most 300 rounds of 100 ms (30 seconds); after
            // that the form is returned as it stands.
            for (int i = 0; i < 300 && !close.Enabled; i++) { Application.DoEvents(); Thread.Sleep(100); }
            return frm;
        }

        [Fact]
        public void FailedDownloadShowsItAndCloseClearsTheServerChoice()
        {
            string config = Path.Combine(Application.StartupPath, "config.xml");
            File.WriteAllText(config, "<config><SelServerIP value=\"127.0.0.1\" /><HistorySelServerIP value=\",127.0.0.1,\" /></config>");
            LorneRex.FrmMain frm = StartUpdater(server.Url + "/canyin-frontdesk/static/missing.zip");
            // The server has no missing.zip and answers 404.
            Assert.Equal("下载失败！", ((Label)Field(frm, "label2")).Text);
            // A connection that ends short of the length is shown as failed too.
            server.Files["/QuasaRenV3.0.4.zip"] = Zip("QuasaRen/readme.txt", "x");
            // The declared 100000 bytes exceed the small zip, so the connection closes before the
            // promised length arrives.
            server.Lengths["/QuasaRenV3.0.4.zip"] = 100000;
            Assert.Equal("下载失败！", ((Label)Field(StartUpdater(server.Url + "/QuasaRenV3.0.4.zip"), "label2")).Text);
            // Clicking imageButton1 on the first form empties both server choices in config.xml,
            // as a fresh Config read shows.
            frm.GetType().GetMethod("imageButton1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, EventArgs.Empty });
            Config cfg = new Config(config);
            Assert.Equal("", cfg.ReadString("SelServerIP", "value"));
            Assert.Equal("", cfg.ReadString("HistorySelServerIP", "value"));
        }

        [Fact]
        public void MissingUninstallKeyIsShown()
        {
            // With the key removed, the form reports the missing version once the download is
            // done; Dispose restores the key afterwards.
            SetVersion(null);
            server.Files["/QuasaRenV3.0.2.zip"] = Zip("QuasaRen/readme.txt", "x");
            LorneRex.FrmMain frm = StartUpdater(server.Url + "/QuasaRenV3.0.2.zip");
            Assert.Equal("注册表项损坏，找不到版本号！！！", ((Label)Field(frm, "label2")).Text);
            frm.Dispose();
            // Served without a length, the zip is still downloaded and unpacked.
            server.Files["/QuasaRenV3.0.3.zip"] = server.Files["/QuasaRenV3.0.2.zip"];
            server.Lengths["/QuasaRenV3.0.3.zip"] = -1;
            Assert.Equal("注册表项损坏，找不到版本号！！！", ((Label)Field(StartUpdater(server.Url + "/QuasaRenV3.0.3.zip"), "label2")).Text);
        }

        [Fact]
        public void DownLoadFileResumesAPartialFile()
        {
            byte[] body = new byte[5000];
            new Random(1).NextBytes(body);
            server.Files["/setup.exe"] = body;
            string file = Path.Combine(root, "setup.exe");
            // The target starts with the first 1200 bytes and the last argument is true. The file
            // must end equal to the 5000-byte body, so the other 3800 bytes are added and nothing
            // is doubled.
            File.WriteAllBytes(file, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(body, 1200)));
            Label label = new Label();
            DownLoadFile download = new DownLoadFile();
            download.downloadFileMethod(server.Url + "/setup.exe", file, label, new ProgressBar(), body.Length, true);
            // The state text is "1" after success, "0" after a failure and "2" after a cancel, as
            // the checks below expect.
            Assert.Equal("1", download.downLoadState.Text);
            Assert.Equal(body, File.ReadAllBytes(file));
            // A server that sends no length, and one that ignores the range and sends the whole file.
            server.Files["/whole.exe"] = body;
            server.Lengths["/whole.exe"] = -1;
            download.downloadFileMethod(server.Url + "/whole.exe", Path.Combine(root, "whole.exe"), label, new ProgressBar(), 0, false);
            Assert.Equal("1", download.downLoadState.Text);
            Assert.Equal(body, File.ReadAllBytes(Path.Combine(root, "whole.exe")));
            File.WriteAllBytes(file, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(body, 1200)));
            // Here the server ignores the range and sends all 5000 bytes with status 200. The file
            // must still equal the body, not 1200 bytes followed by the whole body.
            download.downloadFileMethod(server.Url + "/whole.exe", file, label, new ProgressBar(), body.Length, true);
            Assert.Equal("1", download.downLoadState.Text);
            Assert.Equal(body, File.ReadAllBytes(file));

            download.downloadFileMethod(server.Url + "/gone.exe", Path.Combine(root, "gone.exe"), label, new ProgressBar(), 0, true);
            Assert.Equal("0", download.downLoadState.Text);
            Assert.Contains("404", download.downLoadError);

            download.blCancelDownLoad = true;
            download.downloadFileMethod(server.Url + "/setup.exe", Path.Combine(root, "again.exe"), label, new ProgressBar(), 0, false);
            Assert.Equal("2", download.downLoadState.Text);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // The back-end stand-in (bin/Backend/Backend.exe) on a free port, with a copy of its data file.
    public class BackendTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "backend" + Guid.NewGuid().ToString("N"));
        readonly BackendRun server;
        readonly string url;
        readonly string installer;
        readonly string installerText;

        public BackendTests()
        {
            string data = Path.Combine(dir, "backend.json");
            string web = Path.Combine(dir, "static");
            Directory.CreateDirectory(web);
            File.Copy(Path.Combine(BackendRun.Root, "stubs", "Backend", "backend.json"), data);
            installer = (string)JObject.Parse(File.ReadAllText(data))["update"]["file"];
            installerText = "";
            for (int i = 0; i < 100; i++) installerText += "0123456789";
            File.WriteAllText(Path.Combine(web, installer), installerText);
            int port = BackendRun.FreePort();
            url = "http://127.0.0.1:" + port;
            string exe = Path.Combine(BackendRun.Root, "bin", "Backend", "Backend.exe");
            server = new BackendRun("mono", "\"" + exe + "\" " + port + " \"" + data + "\" \"" + web + "\"", null);
            Assert.NotNull(server.WaitFor(l => l.Contains("Server startup in"), 30000));
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(dir, true);
        }

        string Get(string path, out int status, long from)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : url + path);
            if (from >= 0) request.AddRange(from);
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) { response = (HttpWebResponse)e.Response; }
            status = (int)response.StatusCode;
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        JObject Json(string path)
        {
            int status;
            return JObject.Parse(Get(path, out status, -1));
        }

        string SendCode(string mobile)
        {
            Assert.Equal("200", (string)Json("/cloud/getIdentifyingCode?identifyingCodeType=1&terminalType=1&mobile=" + mobile)["statusCode"]);
            string line = server.WaitFor(l => l.StartsWith("SMS to " + mobile), 10000);
            return line.Substring(line.LastIndexOf(' ') + 1);
        }

        [Fact]
        public void RestInfoReportsBindingOnlyAfterABindWithTheSentCode()
        {
            JObject info = Json("/canyin-frontdesk/open/rest/ajax/getRestInfo");
            Assert.Equal("200", (string)info["statusCode"]);
            Assert.Equal("3.0.0", (string)info["dataMap"]["currenVersion"]);
            Assert.Equal("0", (string)info["dataMap"]["isBandCloudAccount"]);
            string code = SendCode("13800138000");
            string bind = "/canyin-frontdesk/open/rest/ajax/bindCloudAccount?mobile=13800138000&restId=2&pwd=&mobileCode=";
            Assert.Equal("401", (string)Json(bind + "x" + code)["statusCode"]);
            Assert.Equal("0", (string)Json("/canyin-frontdesk/open/rest/ajax/getRestInfo")["dataMap"]["isBandCloudAccount"]);
            Assert.Equal("200", (string)Json(bind + code)["statusCode"]);
            info = Json("/canyin-frontdesk/open/rest/ajax/getRestInfo");
            Assert.Equal("1", (string)info["dataMap"]["isBandCloudAccount"]);
            Assert.Equal("2", (string)info["dataMap"]["restId"]);
        }

        [Fact]
        public void ClientLoginChecksThePassword()
        {
            Assert.Equal("200", (string)Json("/canyin-main/login/clientLogin?u=admin&p=123456&type=check&to=main")["statusCode"]);
            JObject bad = Json("/canyin-main/login/clientLogin?u=admin&p=654321&type=check&to=main");
            Assert.Equal("401", (string)bad["statusCode"]);
            Assert.Equal("用户名或密码错误", (string)bad["message"]);
        }

        [Fact]
        public void PagesAnswerOnlyAGoodLoginAndKnownPaths()
        {
            int status;
            Assert.Contains("管理员", Get("/canyin-main/login/urlLogin?u=admin&p=123456&to=report", out status, -1));
            Assert.Equal(200, status);
            Get("/canyin-main/login/urlLogin?u=admin&p=1&to=report", out status, -1);
            Assert.Equal(401, status);
            Get("/canyin-main", out status, -1);
            Assert.Equal(200, status);
            Get("/canyin-main/nothing", out status, -1);
            Assert.Equal(404, status);
        }

        [Fact]
        public void CloudRestaurantsNeedTheSentCode()
        {
            Assert.Equal("400", (string)Json("/cloud/getIdentifyingCode?identifyingCodeType=1&terminalType=1&mobile=12345")["statusCode"]);
            string code = SendCode("13800138000");
            Assert.Equal("401", (string)Json("/cloud/getCloudRest?mobile=13800138000&mobileCode=x" + code)["statusCode"]);
            JObject good = Json("/cloud/getCloudRest?mobile=13800138000&mobileCode=" + code);
            Assert.Equal("200", (string)good["statusCode"]);
            Assert.Equal(2, ((JArray)good["dataMap"]["restList"]).Count);
            Assert.Equal("1", (string)good["dataMap"]["restList"][0]["restId"]);
        }

        [Fact]
        public void RegisterMakesAnAccountHoldingTheLocalRestaurantOnce()
        {
            string code = SendCode("13900139000");
            string register = "/cloud/register?mobile=13900139000&mobileCode=" + code + "&pwd=";
            Assert.Equal("400", (string)Json(register)["statusCode"]);
            Assert.Equal("200", (string)Json(register + "secret")["statusCode"]);
            Assert.Equal("409", (string)Json(register + "secret")["statusCode"]);
            JObject rests = Json("/cloud/getCloudRest?mobile=13900139000&mobileCode=" + code);
            Assert.Equal("示例餐厅", (string)rests["dataMap"]["restList"][0]["restName"]);
        }

        [Fact]
        public void UpdateIsOfferedToOlderVersionsAndItsFileResumes()
        {
            Assert.NotEqual("200", (string)Json("/cloud/getNewVersion?oldVersionNum=8&restId=1")["statusCode"]);
            JObject update = Json("/cloud/getNewVersion?oldVersionNum=7&restId=1");
            Assert.Equal("200", (string)update["statusCode"]);
            Assert.Equal("3.0.1", (string)update["message"]);
            Assert.Equal(1000L, (long)update["dataMap"]["verSize"]);
            string verUrl = (string)update["dataMap"]["verUrl"];
            Assert.EndsWith("/canyin-frontdesk/static/" + installer, verUrl);
            int status;
            Assert.Equal(installerText, Get(verUrl, out status, -1));
            Assert.Equal(200, status);
            Assert.Equal(installerText.Substring(990), Get(verUrl, out status, 990));
            Assert.Equal(206, status);
            Get("/canyin-frontdesk/static/none.zip", out status, -1);
            Assert.Equal(404, status);
        }
    }

    public class MysqldStandInTests
    {
        static bool IsReady(string line)
        {
            // FrmMain.myProcess_ErrorDataReceived's test for MySQL's ready line.
            return line.StartsWith("Version:") && line.IndexOf("port:") > 0 && line.IndexOf("MySQL") > 0;
        }

        [Fact]
        public void ReachesTheReadyLineAndAgainOnASecondStart()
        {
            string top = Path.Combine(Path.GetTempPath(), "mysqld" + Guid.NewGuid().ToString("N"));
            string exe = Path.Combine(top, "C:", "tormetec", "mysql", "bin", "mysqld.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            File.Copy(Path.Combine(BackendRun.Root, "stubs", "mysqld.exe"), exe);
            string port = BackendRun.FreePort().ToString();
            BackendRun first = new BackendRun("bash", "\"" + exe + "\" --console", port);
            BackendRun second = null;
            try
            {
                Assert.NotNull(first.WaitFor(IsReady, 180000));
                second = new BackendRun("bash", "\"" + exe + "\" --console", port);
                Assert.NotNull(second.WaitFor(IsReady, 120000));
                Assert.True(first.Process.HasExited);
            }
            finally
            {
                first.Stop();
                if (second != null) second.Stop();
                Directory.Delete(top, true);
            }
        }
    }

    // A started process whose stdout and stderr lines are collected.
    public class BackendRun
    {
        public readonly Process Process = new Process();
        readonly List<string> lines = new List<string>();

        public BackendRun(string file, string arguments, string mysqldPort)
        {
            Process.StartInfo.FileName = file;
            Process.StartInfo.Arguments = arguments;
            Process.StartInfo.UseShellExecute = false;
            Process.StartInfo.RedirectStandardOutput = true;
            Process.StartInfo.RedirectStandardError = true;
            if (mysqldPort != null) Process.StartInfo.EnvironmentVariables["MYSQLD_PORT"] = mysqldPort;
            Process.OutputDataReceived += Add;
            Process.ErrorDataReceived += Add;
            Process.Start();
            Process.BeginOutputReadLine();
            Process.BeginErrorReadLine();
        }

        void Add(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null) lock (lines) lines.Add(e.Data);
        }

        public string WaitFor(Func<string, bool> match, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (true)
            {
                lock (lines)
                    foreach (string line in lines)
                        if (match(line)) return line;
                if (DateTime.Now > end) return null;
                Thread.Sleep(100);
            }
        }

        public void Stop()
        {
            if (!Process.HasExited)
            {
                Process.Kill();
                Process.WaitForExit(30000);
            }
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // The repository: the folder above the tests that holds stubs/mysqld.exe.
        public static string Root
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "stubs", "mysqld.exe"))) dir = dir.Parent;
                return dir.FullName;
            }
        }
    }
}

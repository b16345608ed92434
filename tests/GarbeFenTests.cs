using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using GarbeFen;
using Mixi8Common;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using Xunit;

namespace Tests
{
    public class GarbeFenTests
    {
        // Runs the window until it closes, for 20 s at most.
        static void Run(Form form)
        {
            // This Windows Forms timer ticks on the UI thread, so it may close the form;
            // Application.Run returns once the form closes either way.
            using (Timer limit = new Timer())
            {
                limit.Interval = 20000;
                limit.Tick += delegate { form.Close(); };
                limit.Start();
                Application.Run(form);
            }
        }

        [Fact]
        public void FrmBrowerLoadsCloseHtmlInsteadOfA404Page()
        {
            List<string> loads = new List<string>();
            using (LocalServer server = new LocalServer())
            using (FrmBrower form = new FrmBrower(server.Url + "/missing", 665, 513))
            {
                CefWebBrowser browser = (CefWebBrowser)form.Controls[0].Controls[0];
                browser.LoadEnd += delegate(object sender, LoadEndEventArgs e)
                {
                    loads.Add(e.HttpStatusCode + " " + e.Frame.Url);
                    if (loads.Count == 2) form.Close();
                };
                Run(form);
                Assert.Equal(new string[] { "404 " + server.Url + "/missing", "200 " + Application.StartupPath + "\\close.html" }, loads);
            }
        }

        [Fact]
        public void APageCallsFrmFunctionMethodsThroughCallMethod()
        {
            CefRuntime.Initialize(new CefWebApp());
            using (LocalServer server = new LocalServer())
            using (FrmBrower form = new FrmBrower(server.Url + "/page", 665, 513))
            {
                server.Files["/page"] = Encoding.UTF8.GetBytes("后台页面");
                CefWebBrowser browser = (CefWebBrowser)form.Controls[0].Controls[0];
                // Closing on the first load leaves that page's context on the main frame for the
                // checks below.
                browser.LoadEnd += delegate { form.Close(); };
                Run(form);
                // as the page's script calls it
                CefV8Value callMethod = browser.Browser.GetMainFrame().GetV8Context().GetGlobal().GetValue("CallMethod");
                // The first string names the method and the rest are its arguments;
                // ExecuteFunction gives null when the handler reports an exception, which would
                // then throw at GetStringValue.
                Func<string[], string> call = args => callMethod.ExecuteFunction(null, Array.ConvertAll(args, CefV8Value.CreateString)).GetStringValue();
                Assert.Equal("后台页面", call(new string[] { "GetUrlInfo", server.Url + "/page", "10" }));
                Assert.Equal("error: this method can not be found.", call(new string[] { "NoSuchMethod" }));
                Assert.Equal("error: parameter is incorrect", call(new string[] { "ShowMsg", "1", "2" }));
            }
        }

        [Fact]
        public void BrowserTimeoutReportsAServerThatDoesNotAnswerInTime()
        {
            // Takes the connection but never answers.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                BrowserTimeout timeout = new BrowserTimeout();
                DateTime start = DateTime.Now;
                // True reports that no answer came within the limit: with 1, the call must give up
                // inside 5 seconds and leave RetStr empty.
                Assert.True(timeout.GetUrlInfo("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", 1));
                Assert.True((DateTime.Now - start).TotalSeconds < 5);
                Assert.Equal("", timeout.RetStr);
            }
            finally
            {
                silent.Stop();
            }
            // A server that answers at once: the same object fetches again.
            using (LocalServer server = new LocalServer())
            {
                server.Files["/page"] = Encoding.UTF8.GetBytes("后台页面");
                BrowserTimeout timeout = new BrowserTimeout();
                // False both times shows the same object fetches again after a success, with
                // RetStr holding the body.
                Assert.False(timeout.GetUrlInfo(server.Url + "/page", 5));
                Assert.False(timeout.GetUrlInfo(server.Url + "/page", 5));
                Assert.Equal("后台页面", timeout.RetStr);
            }
        }

        [Fact]
        public void GetTransformDataFillsTheFieldsOfAGoodReply()
        {
            RestInfo info = new RestInfo();
            GetJson.GetTransformData("{\"statusCode\":\"200\",\"message\":\"成功\",\"dataMap\":{\"restId\":\"7\",\"restName\":\"小店\","
                + "\"currenVersion\":\"3.0.1\",\"isBandCloudAccount\":\"0\",\"synDatabaseStatus\":\"1\"}}", ref info);
            Assert.Equal(new string[] { "200", "成功", "7", "小店", "3.0.1", "0", "1" },
                new string[] { info.statusCode, info.message, info.restId, info.restName, info.currenVersion, info.isBandCloudAccount, info.synDatabaseStatus });
        }

        [Fact]
        public void GetTransformDataReportsAndLogsBadJson()
        {
            RestInfo info = new RestInfo();
            // Truncated JSON sets statusCode to "0" and leaves some text in message.
            GetJson.GetTransformData("{\"statusCode\":", ref info);
            Assert.Equal("0", info.statusCode);
            Assert.NotEmpty(info.message);
            DateTime now = DateTime.Now;
            // Built from Log.FileName as it stands, so the path is right whatever name another
            // test set.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, now.ToString("yyyyMM"), Log.FileName + now.ToString("dd") + ".Log");
            Assert.Contains("解析收到的json失败", File.ReadAllText(file, Encoding.Default));
        }
    }
}

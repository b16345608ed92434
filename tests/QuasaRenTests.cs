/*
 * Drives the QuasaRen client's main window and panels against a small loopback HTTP server, then
 * checks what they show, what they request and what they save. The constructor points the shared
 * Forms settings at that server and at a temporary config file, and gives the server a default
 * rest-info reply for an unbound server. It also starts a timer that answers modal dialogs. Each
 * test opens the main window or builds a panel, calls a handler directly or by reflection, and
 * asserts on controls, Forms state, the saved config and the server's request log. xUnit builds a
 * new instance for every test, so the singleton settings are rewritten before each one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mixi8Common;
using Mixi8Control;
using QuasaRen;
using Xunit;

namespace Tests
{
    public class QuasaRenTests : IDisposable
    {
        /// <summary>
        /// The client asks for rest info at this path. It is the server's reply key, and it is also
        /// the tail of Forms.getRestInfo once the port is put in front of it.
        /// </summary>
        const string RestInfoPath = "/canyin-frontdesk/open/rest/ajax/getRestInfo";
        /// <summary>
        /// Each test instance gets its own server, and so a fresh free port and an empty request
        /// log.
        /// </summary>
        readonly Server server = new Server();
        /// <summary>
        /// Holds the texts of FrmMsgYes boxes in the order the timer answered them; tests index
        /// into it, so order matters.
        /// </summary>
        readonly List<string> shown = new List<string>();
        /// <summary>
        /// Forms the timer has already noticed on an earlier tick. A dialog is only answered once
        /// it has been recorded here.
        /// </summary>
        readonly List<Form> seen = new List<Form>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread, so it keeps firing while a dialog's ShowDialog
        /// loop is running.
        /// </summary>
        readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
        /// <summary>
        /// A temporary file. Tests re-read it with a new Config to see what the client saved to
        /// disk.
        /// </summary>
        readonly string cfgPath = Path.GetTempFileName();
        /// <summary>
        /// Set by OpenMain so Dispose can release the window. It stays null in tests that only
        /// build a panel.
        /// </summary>
        FrmMain frm;

        // A small HTTP server on 127.0.0.1: path -> json reply; the requests it got, in order.
        class Server : IDisposable
        {
            /// <summary>
            /// Keyed by AbsolutePath, so the query string does not affect which reply is chosen.
            /// </summary>
            public readonly Dictionary<string, string> Replies = new Dictionary<string, string>();
            /// <summary>
            /// Holds PathAndQuery values. The serving thread adds to it, so both reads and writes
            /// lock the list.
            /// </summary>
            public readonly List<string> Requests = new List<string>();
            public readonly int Port;
            readonly HttpListener listener = new HttpListener();

            public Server()
            {
                // Binding port 0 lets the OS choose a free port. The probe is stopped so that
                // HttpListener can take that port next.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                listener.Start();
                // A background thread does not keep the test process alive after Dispose.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            void Serve()
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    // GetContext throws once Dispose closes the listener, and that ends this loop.
                    try { ctx = listener.GetContext(); } catch { return; }
                    string reply;
                    // The request is logged before the reply is looked up, so paths that get a 404
                    // still show up in Requests.
                    lock (Requests) Requests.Add(ctx.Request.Url.PathAndQuery);
                    if (!Replies.TryGetValue(ctx.Request.Url.AbsolutePath, out reply))
                        ctx.Response.StatusCode = 404;
                    else
                    {
                        byte[] body = System.Text.Encoding.UTF8.GetBytes(reply);
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    // Closing the response sends it; until then the client keeps waiting.
                    ctx.Response.Close();
                }
            }

            /// <summary>
            /// Matches the exact path and query string, including the order of its parameters. For
            /// example, a login check must match "?u=admin&amp;p=123456&amp;type=check&amp;to=main"
            /// exactly.
            /// </summary>
            public bool Got(string pathAndQuery)
            {
                lock (Requests) return Requests.Contains(pathAndQuery);
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        public QuasaRenTests()
        {
            // Config is given an existing file that holds only a root element, so nothing is set
            // when a test starts. A later SelServerIP value therefore came from the client.
            File.WriteAllText(cfgPath, "<config />");
            Forms f = Forms.Instance();
            f.cfg = new Config(cfgPath);
            f.PortValue = ":" + server.Port;
            f.LocalUrl = "127.0.0.1";
            f.getRestInfo = f.PortValue + RestInfoPath;
            f.bindCloudAccount = f.PortValue + "/canyin-frontdesk/open/rest/ajax/bindCloudAccount";
            f.getCloudRestUrl = "http://127.0.0.1:" + server.Port + "/cloud/getCloudRest";
            f.ServiceIPList = "127.0.0.1";
            f.QuasaRenVersion = "3.0.0";
            f.SelServerIP = "";
            f.HistorySelServerIP = "";
            f.SelBtnID = "2";
            f.SelIp = "";
            f.IsServerBandCloudAccount = false;
            // An empty table, so server addresses found in an earlier test do not carry over.
            GetServiceIP.Instance().hsAllServiceIp = new System.Collections.Hashtable();
            // The default reply reports an unbound server ("0") at the client's own version,
            // 3.0.0. Tests that need a bound server replace it.
            server.Replies[RestInfoPath] = RestInfo("0", "3.0.0");
            // Answers the modal dialogs as a user would, once they have been up for a tick; the message
            // boxes' texts are kept.
            closer.Interval = 200;
            closer.Tick += delegate
            {
                // The collection is copied first because answering a dialog closes it, which
                // changes OpenForms while it is being enumerated.
                foreach (Form form in ToList(Application.OpenForms))
                {
                    // A form that is hidden, or is seen for the first time, is only recorded. It
                    // is answered on a later tick where it is visible.
                    if (!form.Visible || !seen.Contains(form))
                    {
                        seen.Add(form);
                    }
                    else if (form is FrmIsBandCloudAccount)
                        form.DialogResult = DialogResult.OK;
                    else if (form is FrmMsgYes)
                    {
                        // FrmMsgYes is passed as the declaring type so the label field is found
                        // even if the runtime type is a subclass. Answering No declines prompts
                        // such as the version update.
                        shown.Add(Get<Label>(form, "lbMsg", typeof(FrmMsgYes)).Text);
                        form.DialogResult = DialogResult.No;
                    }
                    else if (form is frmSelectRest)
                    {
                        // Posted, as its confirmation is modal and Mono's timer does not tick again inside its own tick.
                        frmSelectRest select = (frmSelectRest)form;
                        // Index 1 picks the second restaurant. In the several-restaurants test
                        // that is restId 2.
                        Get<ComboBox>(select, "cbRest").SelectedIndex = 1;
                        select.BeginInvoke(new MethodInvoker(delegate { select.btnOK_Click(null, null); }));
                    }
                }
            };
            closer.Start();
        }

        public void Dispose()
        {
            // The timer is stopped first so it cannot tick against a window that is being
            // disposed.
            closer.Stop();
            if (frm != null) frm.Dispose();
            server.Dispose();
            File.Delete(cfgPath);
        }

        static List<Form> ToList(FormCollection forms)
        {
            List<Form> list = new List<Form>();
            foreach (Form f in forms) list.Add(f);
            return list;
        }

        /// <summary>
        /// band becomes isBandCloudAccount and version becomes currenVersion. For example,
        /// RestInfo("1", "3.0.0") describes a bound server that matches the client's version.
        /// </summary>
        static string RestInfo(string band, string version)
        {
            return "{\"statusCode\":\"200\",\"message\":\"成功\",\"dataMap\":{\"restId\":\"1\",\"restName\":\"示例餐厅\",\"currenVersion\":\"" + version
                + "\",\"isBandCloudAccount\":\"" + band + "\",\"synDatabaseStatus\":\"1\"}}";
        }

        static T Get<T>(object o, string name, Type type = null)
        {
            // Fields of any visibility are searched on the given type. A private field declared on
            // a base class is not returned by GetField on a subclass, which is why a type can be
            // named. A missing field makes the cast of a null lookup throw.
            return (T)(type ?? o.GetType()).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static void Call(object o, string name, params object[] args)
        {
            // Reaches private handlers such as Login or button1_Click. A method that is not found
            // makes the Invoke call throw.
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        // The main window as Program.Main makes it, without its start-up timer.
        FrmMain OpenMain()
        {
            frm = new FrmMain();
            // Registered on the singleton so that code which reaches the main window through Forms
            // finds this instance.
            Forms.Instance().MyFrmMain = frm;
            Get<System.Windows.Forms.Timer>(frm, "timer2").Stop();
            return frm;
        }

        void Choose(string address)
        {
            Get<TextBox>(frm, "tbIp").Text = address;
            // The handler is called directly, so the connection attempt finishes before the
            // caller's asserts run.
            frm.tbIp_TextChanged(null, null);
        }

        [Fact]
        public void ConnectShowsTheRestaurantTheQrCodesAndSavesTheServer()
        {
            // A bound server at the same version, so no bind screen or update prompt gets in the
            // way.
            server.Replies[RestInfoPath] = RestInfo("1", "3.0.0");
            OpenMain();
            // The entry carries the local-machine suffix, yet the value saved to config is the
            // bare address.
            Choose("127.0.0.1(本机)");
            string url = "http://127.0.0.1:" + server.Port;
            Assert.Equal("示例餐厅", frm.lbInfo1.Text);
            // The version label is "sytaza" followed by the server's version.
            Assert.Equal("sytaza3.0.0", Get<Label>(frm, "lbVersion").Text);
            Assert.Equal(url + "/canyin-frontdesk/static/apk/canyin-order-lastest.apk", Get<MyDianCan>(frm, "pnlDianCan").pictureBox1.Tag);
            Assert.Equal(url + "/canyin-frontdesk/self/", Get<MyZiZhu>(frm, "pnlZiZhu").pictureBox1.Tag);
            Assert.Equal(url + "/canyin-frontdesk/static/apk/canyin-menu-lastest.apk", Get<MyCaiPu>(frm, "pnlCaiPu").pictureBox1.Tag);
            Assert.NotNull(Get<MyCaiPu>(frm, "pnlCaiPu").pictureBox1.Image);
            Assert.Equal("示例餐厅", Forms.Instance().SelRestInfo.restName);
            // A fresh Config reads from disk, which proves the server was actually saved.
            Assert.Equal("127.0.0.1", new Config(cfgPath).ReadString("SelServerIP", "value"));
            // No message box was shown during a successful connect.
            Assert.Empty(shown);
        }

        [Fact]
        public void ServerListHoldsFoundLocalAndHistoryAddresses()
        {
            server.Replies[RestInfoPath] = RestInfo("1", "3.0.0");
            GetServiceIP.Instance().alLocalIp = new System.Collections.ArrayList { "127.0.0.3", "127.0.0.1" };
            Forms.Instance().HistorySelServerIP = ",127.0.0.12,";
            GetServiceIP.Instance().GetAllServiceIP();
            // Gives the search started by GetAllServiceIP time to finish before the list is built.
            Thread.Sleep(1500);
            OpenMain();
            frm.LoadServerList("");
            MyComboboxPanel list = Get<MyComboboxPanel>(frm, "myPanel1");
            Assert.Equal(2, list.Controls.Count);
            Assert.Equal("127.0.0.1(本机)", ((MyComboboxItem)list.Controls[0]).UserText);
            // The history address stays in the list even though nothing listens there.
            Assert.Equal("127.0.0.12", ((MyComboboxItem)list.Controls[1]).UserText);
            Assert.Equal("127.0.0.1(本机)", Get<TextBox>(frm, "tbIp").Text);
            Assert.Equal("127.0.0.1,127.0.0.12,", Forms.Instance().HistorySelServerIP);
            Assert.Equal("示例餐厅", frm.lbInfo1.Text);

            // Removing the chosen server drops it, and only it, from the history and from the connection.
            list.Controls.RemoveAt(0);
            Assert.Equal("127.0.0.12,", Forms.Instance().HistorySelServerIP);
            Assert.Equal("", Get<TextBox>(frm, "tbIp").Text);
            // With no server selected, the self-service QR falls back to its built-in address.
            Assert.Equal("http://www.vendor-app.example:8888/canyin-frontdesk/self/", Get<MyZiZhu>(frm, "pnlZiZhu").pictureBox1.Tag);
        }

        [Fact]
        public void FrontDeskLoginChecksTheUserAndOpensTheFrontDesk()
        {
            server.Replies["/canyin-main/login/clientLogin"] = "{\"statusCode\":\"200\",\"message\":\"登录成功\",\"dataMap\":{}}";
            Forms.Instance().SelIp = "127.0.0.1";
            MyQianTai panel = new MyQianTai();
            Get<TextBox>(panel, "tbUser").Text = "admin";
            Get<TextBox>(panel, "tbPwd").Text = "123456";
            // Login is private, so it is called by reflection.
            Call(panel, "Login");
            Assert.True(server.Got("/canyin-main/login/clientLogin?u=admin&p=123456&type=check&to=main"));
            // The error label stays hidden after a successful check.
            Assert.False(Get<Label>(panel, "lbInfo").Visible);
            // GarbeFen.exe beside the tests opens the front-desk page.
            for (int i = 0; i < 100 && !server.Got("/canyin-main/login/urlLogin?u=admin&p=123456&to=main"); i++)
                Thread.Sleep(200);
            Assert.True(server.Got("/canyin-main/login/urlLogin?u=admin&p=123456&to=main"));
        }

        [Fact]
        public void BindWithOneRestaurantConfirmsBindsAndHidesTheBindScreen()
        {
            // With a single restaurant no selection dialog opens. The closer answers the
            // FrmIsBandCloudAccount confirmation with OK.
            server.Replies["/cloud/getCloudRest"] = "{\"statusCode\":\"200\",\"message\":\"成功\",\"dataMap\":{\"restList\":[{\"restId\":\"1\",\"restName\":\"示例餐厅\"}]}}";
            server.Replies["/canyin-frontdesk/open/rest/ajax/bindCloudAccount"] = "{\"statusCode\":\"200\",\"message\":\"绑定成功\",\"dataMap\":{}}";
            OpenMain();
            frm.ShowCloudAccountBound();
            server.Replies[RestInfoPath] = RestInfo("1", "3.0.0");
            frm.pnlMyCloudAccountBound.QuickBound("13800138000", "123456", "");
            // The arguments map to mobile, mobileCode and pwd, and restId comes from the cloud
            // list.
            Assert.True(server.Got("/canyin-frontdesk/open/rest/ajax/bindCloudAccount?mobile=13800138000&restId=1&mobileCode=123456&pwd="));
            Assert.False(frm.pnlMyCloudAccountBound.Visible);
            Assert.True(Forms.Instance().IsServerBandCloudAccount);
        }

        [Fact]
        public void BindWithSeveralRestaurantsBindsTheOneChosen()
        {
            // Two restaurants open frmSelectRest, and the closer picks index 1, which is restId 2.
            server.Replies["/cloud/getCloudRest"] = "{\"statusCode\":\"200\",\"message\":\"成功\",\"dataMap\":{\"restList\":[{\"restId\":\"1\",\"restName\":\"示例餐厅\"},{\"restId\":\"2\",\"restName\":\"示例餐厅二店\"}]}}";
            server.Replies["/canyin-frontdesk/open/rest/ajax/bindCloudAccount"] = "{\"statusCode\":\"200\",\"message\":\"绑定成功\",\"dataMap\":{}}";
            OpenMain();
            frm.ShowCloudAccountBound();
            frm.pnlMyCloudAccountBound.QuickBound("13800138000", "123456", "");
            Assert.True(server.Got("/canyin-frontdesk/open/rest/ajax/bindCloudAccount?mobile=13800138000&restId=2&mobileCode=123456&pwd="));
            Assert.False(frm.pnlMyCloudAccountBound.Visible);
        }

        [Fact]
        public void UnreachableOrUnboundServerShowsTheFailedState()
        {
            OpenMain();
            // Nothing listens on port 1, so the rest-info request fails and the first message box
            // appears.
            Forms.Instance().PortValue = ":1";
            Forms.Instance().getRestInfo = ":1" + RestInfoPath;
            Choose("127.0.0.1");
            Assert.Equal(new[] { "前台服务不可用，请到服务管理开启！" }, shown);
            // After the failure the self-service QR falls back to its built-in address.
            Assert.Equal("http://www.vendor-app.example:8888/canyin-frontdesk/self/", Get<MyZiZhu>(frm, "pnlZiZhu").pictureBox1.Tag);

            Forms.Instance().PortValue = ":" + server.Port;
            Forms.Instance().getRestInfo = Forms.Instance().PortValue + RestInfoPath;
            // With the address "localhost" and the default unbound reply, the second message box
            // appears and the restaurant name is still shown.
            Forms.Instance().LocalUrl = "localhost";
            Choose("127.0.0.1");
            Assert.Equal("请先打开服务器端绑定餐厅后重启收银客户端!", shown[1]);
            Assert.Equal("示例餐厅", frm.lbInfo1.Text);
        }

        [Fact]
        public void OtherClientVersionAsksBeforeUpdating()
        {
            // Client 2.9.0 against server 3.0.0 triggers the update prompt. The closer answers No,
            // and SelServerIP is not saved.
            Forms.Instance().QuasaRenVersion = "2.9.0";
            Forms.Instance().LocalUrl = "localhost";
            server.Replies[RestInfoPath] = RestInfo("1", "3.0.0");
            OpenMain();
            Choose("127.0.0.1");
            Assert.Equal(new[] { "       客户端同服务器端版本不一致，\r\n       是否下载客户端sytaza3.0.0 ?" }, shown);
            Assert.Equal("", new Config(cfgPath).ReadString("SelServerIP", "value"));
        }

        [Fact]
        public void BindErrorsShowTheCheckOrTheCloudsMessage()
        {
            server.Replies["/cloud/getCloudRest"] = "{\"statusCode\":\"401\",\"message\":\"验证码错误\",\"dataMap\":{}}";
            MyCloudAccountBound bound = new MyCloudAccountBound();
            Get<WaterTextBox>(bound, "tbUser").Text = "1380013";
            Call(bound, "btnGetCode_Click", null, null);
            Assert.Equal("请输入注册人手机号", bound.lbInfo1.Text);
            Assert.Empty(server.Requests);
            bound.QuickBound("13800138000", "000000", "");
            // The cloud's error message is copied into lbInfo2.
            Assert.Equal("验证码错误", bound.lbInfo2.Text);
        }

        [Fact]
        public void ReportLoginShowsTheServersMessageAndEmptyBoxesOnlyTakeTheFocus()
        {
            server.Replies["/canyin-main/login/clientLogin"] = "{\"statusCode\":\"401\",\"message\":\"用户名或密码错误\",\"dataMap\":{}}";
            Forms.Instance().SelIp = "127.0.0.1";
            MyZhiNeng panel = new MyZhiNeng();
            // With both boxes empty, clicking sends no request.
            Call(panel, "button1_Click", null, null);
            Assert.Empty(server.Requests);
            Get<TextBox>(panel, "tbUser").Text = "admin";
            Get<TextBox>(panel, "tbPwd").Text = "1";
            Call(panel, "button1_Click", null, null);
            Assert.True(server.Got("/canyin-main/login/clientLogin?u=admin&p=1&type=check&to=main"));
            Assert.Equal("用户名或密码错误", Get<Label>(panel, "lbInfo").Text);
        }
    }
}

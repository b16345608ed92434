// Stand-in for the restaurant back end that Tomcat runs (canyin-main, canyin-frontdesk) and for the
// vendor's cloud and update service: one HTTP server on 127.0.0.1. Every reply is computed from the
// data file (backend.json) and this server's own state (codes it sent; accounts registered and bound,
// which are written back to the data file).
// Usage: Backend.exe <port> [data file] [static folder]   (defaults: backend.json and static/ beside the exe)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public class Program
    {
        const string StaticPath = "/canyin-frontdesk/static/";
        static JObject data;
        static string dataFile;
        static string staticDir;
        static Dictionary<string, string> codes = new Dictionary<string, string>();
        static Random random = new Random();
        static object sync = new object();

        public static void Main(string[] args)
        {
            Stopwatch watch = Stopwatch.StartNew();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string port = args.Length > 0 ? args[0].Replace(":", "") : "8668";
            dataFile = args.Length > 1 ? args[1] : Path.Combine(dir, "backend.json");
            staticDir = args.Length > 2 ? args[2] : Path.Combine(dir, "static");
            data = JObject.Parse(File.ReadAllText(dataFile, Encoding.UTF8));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            // Tomcat's line, which ZalroRia waits for on the error stream (not at the line's start).
            Console.Error.WriteLine("INFO: Server startup in " + watch.ElapsedMilliseconds + " ms");
            while (true)
            {
                ThreadPool.QueueUserWorkItem(Handle, listener.GetContext());
            }
        }

        static void Handle(object state)
        {
            HttpListenerContext ctx = (HttpListenerContext)state;
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                Log(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery);
                if (path.StartsWith(StaticPath))
                {
                    SendFile(ctx, Uri.UnescapeDataString(path.Substring(StaticPath.Length)));
                }
                else
                {
                    lock (sync)
                    {
                        Answer(ctx, path.TrimEnd('/'), ctx.Request.QueryString);
                    }
                }
            }
            catch (Exception e)
            {
                Log(e.ToString());
                try { Send(ctx, 500, "text/plain", e.Message); } catch { }
            }
        }

        static void Answer(HttpListenerContext ctx, string path, NameValueCollection q)
        {
            JObject rest = (JObject)data["rest"];
            if (path == "/canyin-frontdesk/open/rest/ajax/getRestInfo")
            {
                JObject map = new JObject();
                map["restId"] = rest["restId"];
                map["restName"] = rest["restName"];
                map["currenVersion"] = rest["currenVersion"];
                map["isBandCloudAccount"] = (string)rest["cloudMobile"] == "" ? "0" : "1";
                map["synDatabaseStatus"] = rest["synDatabaseStatus"];
                Json(ctx, "200", "成功", map);
            }
            else if (path == "/canyin-main/login/clientLogin")
            {
                JObject user = FindUser(q["u"], q["p"]);
                if (user == null)
                {
                    Json(ctx, "401", "用户名或密码错误", null);
                    return;
                }
                JObject map = new JObject();
                map["userName"] = user["name"];
                Json(ctx, "200", "登录成功", map);
            }
            else if (path == "/canyin-main/login/urlLogin")
            {
                JObject user = FindUser(q["u"], q["p"]);
                if (user == null)
                {
                    Page(ctx, 401, "登录失败", "用户名或密码错误");
                    return;
                }
                Page(ctx, 200, (string)rest["restName"], "欢迎，" + Esc((string)user["name"]) + "（" + Esc(q["to"]) + "）");
            }
            else if (path == "/canyin-main")
            {
                Page(ctx, 200, (string)rest["restName"], "餐饮管理后台：请从收银客户端登录");
            }
            else if (path == "/cloud/getIdentifyingCode")
            {
                string mobile = q["mobile"];
                long n;
                if (mobile == null || mobile.Length != 11 || !long.TryParse(mobile, out n))
                {
                    Json(ctx, "400", "手机号码格式不正确", null);
                    return;
                }
                string code = random.Next(100000, 1000000).ToString();
                codes[mobile] = code;
                // Stands for the text message.
                Log("SMS to " + mobile + ": identifying code " + code);
                Json(ctx, "200", "验证码已发送", null);
            }
            else if (path == "/cloud/getCloudRest")
            {
                JObject account = FindAccount(q["mobile"]);
                if (!CodeOk(q["mobile"], q["mobileCode"]))
                {
                    Json(ctx, "401", "验证码错误", null);
                }
                else if (account == null)
                {
                    Json(ctx, "404", "该手机号未注册云账号", null);
                }
                else
                {
                    JObject map = new JObject();
                    map["restList"] = account["restList"];
                    Json(ctx, "200", "成功", map);
                }
            }
            else if (path == "/cloud/register")
            {
                string mobile = q["mobile"];
                if (!CodeOk(mobile, q["mobileCode"]))
                {
                    Json(ctx, "401", "验证码错误", null);
                }
                else if (string.IsNullOrEmpty(q["pwd"]))
                {
                    Json(ctx, "400", "请输入密码", null);
                }
                else if (FindAccount(mobile) != null)
                {
                    Json(ctx, "409", "该手机号已注册云账号", null);
                }
                else
                {
                    JObject local = new JObject();
                    local["restId"] = rest["restId"];
                    local["restName"] = rest["restName"];
                    JObject account = new JObject();
                    account["mobile"] = mobile;
                    account["pwd"] = q["pwd"];
                    account["restList"] = new JArray(local);
                    ((JArray)data["cloudAccounts"]).Add(account);
                    Save();
                    Json(ctx, "200", "注册成功", null);
                }
            }
            else if (path == "/canyin-frontdesk/open/rest/ajax/bindCloudAccount")
            {
                string mobile = q["mobile"];
                JObject account = FindAccount(mobile);
                JObject chosen = null;
                if (account != null)
                {
                    foreach (JObject r in account["restList"])
                    {
                        if ((string)r["restId"] == q["restId"])
                        {
                            chosen = r;
                        }
                    }
                }
                if (!CodeOk(mobile, q["mobileCode"]))
                {
                    Json(ctx, "401", "验证码错误", null);
                }
                else if (account == null)
                {
                    Json(ctx, "404", "该手机号未注册云账号", null);
                }
                else if (!string.IsNullOrEmpty(q["pwd"]) && q["pwd"] != (string)account["pwd"])
                {
                    Json(ctx, "401", "云账号密码错误", null);
                }
                else if (chosen == null)
                {
                    Json(ctx, "404", "该云账号下没有此餐厅", null);
                }
                else
                {
                    rest["restId"] = chosen["restId"];
                    rest["restName"] = chosen["restName"];
                    rest["cloudMobile"] = mobile;
                    codes.Remove(mobile);
                    Save();
                    Json(ctx, "200", "绑定成功", null);
                }
            }
            else if (path == "/cloud/getNewVersion")
            {
                JObject update = (JObject)data["update"];
                int old;
                if (!int.TryParse(q["oldVersionNum"], out old))
                {
                    Json(ctx, "400", "版本号参数错误", null);
                    return;
                }
                if (old >= (int)update["versionNum"])
                {
                    Json(ctx, "304", "当前已是最新版本", null);
                    return;
                }
                string file = (string)update["file"];
                FileInfo info = new FileInfo(Path.Combine(staticDir, file));
                if (!info.Exists)
                {
                    Json(ctx, "500", "升级文件不存在", null);
                    return;
                }
                JObject map = new JObject();
                map["notes"] = update["notes"];
                map["verUrl"] = "http://" + ctx.Request.Url.Authority + StaticPath + Uri.EscapeDataString(file);
                map["verSize"] = info.Length;
                Json(ctx, "200", (string)update["version"], map);
            }
            else
            {
                Send(ctx, 404, "text/plain", "Not Found");
            }
        }

        // To stdout; the reader (ZalroRia) may be gone, and the server goes on without it.
        static void Log(string line)
        {
            try { Console.WriteLine(line); } catch { }
        }

        static JObject FindUser(string u, string p)
        {
            foreach (JObject user in data["users"])
            {
                if ((string)user["u"] == u && (string)user["p"] == p && u != null)
                {
                    return user;
                }
            }
            return null;
        }

        static JObject FindAccount(string mobile)
        {
            foreach (JObject account in data["cloudAccounts"])
            {
                if ((string)account["mobile"] == mobile && mobile != null)
                {
                    return account;
                }
            }
            return null;
        }

        static bool CodeOk(string mobile, string code)
        {
            string sent;
            return mobile != null && codes.TryGetValue(mobile, out sent) && sent == code;
        }

        static void Save()
        {
            File.WriteAllText(dataFile, data.ToString(), new UTF8Encoding(false));
        }

        static void Json(HttpListenerContext ctx, string statusCode, string message, JObject dataMap)
        {
            JObject reply = new JObject();
            reply["statusCode"] = statusCode;
            reply["message"] = message;
            reply["dataMap"] = dataMap ?? new JObject();
            Send(ctx, 200, "application/json;charset=UTF-8", reply.ToString(Newtonsoft.Json.Formatting.None));
        }

        static void Page(HttpListenerContext ctx, int status, string title, string body)
        {
            title = Esc(title);
            Send(ctx, status, "text/html;charset=UTF-8", "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title
                + "</title></head><body><h1>" + title + "</h1><p>" + body + "</p></body></html>");
        }

        static string Esc(string text)
        {
            return (text ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        static void Send(HttpListenerContext ctx, int status, string type, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        // A file under the static folder, from the byte a "Range: bytes=N-" header asks for (206).
        static void SendFile(HttpListenerContext ctx, string name)
        {
            string file = Path.Combine(staticDir, name.Replace('/', Path.DirectorySeparatorChar));
            if (name.Contains("..") || !File.Exists(file))
            {
                Send(ctx, 404, "text/plain", "Not Found");
                return;
            }
            long length = new FileInfo(file).Length;
            long start = 0;
            string range = ctx.Request.Headers["Range"];
            // Only the open-ended form "bytes=N-" is honoured here; a header such as "bytes=0-99",
            // a suffix range or several ranges fails the check and gets the whole file with status
            // 200. Tomcat's default servlet, which serves a web app's static files, also answers
            // those forms with the part asked for.
            if (range != null && range.StartsWith("bytes=") && range.EndsWith("-")
                && long.TryParse(range.Substring(6, range.Length - 7), out start))
            {
                if (start >= length)
                {
                    ctx.Response.AddHeader("Content-Range", "bytes */" + length);
                    Send(ctx, 416, "text/plain", "Range Not Satisfiable");
                    return;
                }
                ctx.Response.StatusCode = 206;
                ctx.Response.AddHeader("Content-Range", "bytes " + start + "-" + (length - 1) + "/" + length);
            }
            ctx.Response.ContentType = "application/octet-stream";
            ctx.Response.ContentLength64 = length - start;
            using (FileStream stream = File.OpenRead(file))
            {
                stream.Seek(start, SeekOrigin.Begin);
                stream.CopyTo(ctx.Response.OutputStream);
            }
            ctx.Response.Close();
        }
    }
}

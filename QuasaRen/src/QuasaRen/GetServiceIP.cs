/*
 * Collects the machine's IPv4 addresses once and performs GET requests against a polled deadline,
 * optionally keeping the UI responsive while waiting. Responses are turned into RestInfo. Each
 * configured server address is probed on a thread-pool thread, and addresses that answer with
 * status 200 go into a shared table. The single instance is created on first use like Forms, and
 * probing relies on Forms.Init having filled ServiceIPList and getRestInfo.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Mixi8Common;
using GarbeFen;

namespace QuasaRen
{
    /// <summary>
    /// 本机地址、服务器查找、带超时的网页请求
    /// </summary>
    public class GetServiceIP
    {
        public ArrayList alLocalIp = new ArrayList();       //本机的 IP 地址
        public Hashtable hsAllServiceIp = new Hashtable();  //找到的服务器：IP -> 餐厅名

        private static GetServiceIP MyGetServiceIP = null;

        public static GetServiceIP Instance()
        {
            if (MyGetServiceIP == null)
            {
                MyGetServiceIP = new GetServiceIP();
            }
            return MyGetServiceIP;
        }

        public GetServiceIP()
        {
            ArrayList alLoopback = new ArrayList();
            try
            {
                // Only IPv4 unicast addresses are kept, in interface order.
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                    {
                        if (ua.Address.AddressFamily != AddressFamily.InterNetwork)
                            continue;
                        if (IPAddress.IsLoopback(ua.Address))
                            alLoopback.Add(ua.Address.ToString());
                        else
                            alLocalIp.Add(ua.Address.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.BugInfo("取本机IP失败！", ex.ToString(), "");
            }
            //回环地址放在最后
            alLocalIp.AddRange(alLoopback);
            if (alLocalIp.Count == 0)
            {
                alLocalIp.Add("127.0.0.1");
            }
        }

        /// <summary>
        /// GET 请求，timeout 秒后放弃；失败时返回 false，result 为给用户看的信息。
        /// isHandlerMsg 为 true 时等待期间处理界面消息
        /// </summary>
        public bool AsynchronousGetUrlInfo(string url, ref string result, bool isHandlerMsg, int timeout)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = timeout * 1000;
                request.ReadWriteTimeout = timeout * 1000;
                // A null proxy sends the request directly and skips system proxy detection.
                request.Proxy = null;
                IAsyncResult ar = request.BeginGetResponse(null, null);
                // The loop enforces the timeout itself, because HttpWebRequest.Timeout does not
                // apply to BeginGetResponse. The wait lasts at most about timeout seconds plus one
                // 10 ms step.
                DateTime end = DateTime.Now.AddSeconds(timeout);
                while (!ar.IsCompleted)
                {
                    if (DateTime.Now > end)
                    {
                        request.Abort();
                        result = "连接服务器超时，请检查网络！";
                        return false;
                    }
                    // When isHandlerMsg is true, the UI keeps painting and taking input during the
                    // wait, so other handlers can run in the middle of this call. The
                    // worker-thread probes pass false.
                    if (isHandlerMsg)
                    {
                        Application.DoEvents();
                    }
                    Thread.Sleep(10);
                }
                // EndGetResponse throws for error statuses and connection failures, and the catch
                // turns these into the general failure message.
                using (WebResponse response = request.EndGetResponse(ar))
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                    // ReadWriteTimeout still bounds each read of the body.
                    result = reader.ReadToEnd();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.BugInfo("请求失败：" + url, ex.ToString(), "");
                result = "连接服务器失败，请检查网络！";
                return false;
            }
        }

        /// <summary>
        /// 请求网址并解析返回的 json；请求失败时 statusCode 为空，message 为给用户看的信息
        /// </summary>
        public RestInfo GetUrlRestInfo(string url, int timeout)
        {
            string result = "";
            RestInfo info = new RestInfo();
            // The UI message handling is on here, so callers on the UI thread stay responsive
            // while waiting.
            if (!AsynchronousGetUrlInfo(url, ref result, true, timeout))
            {
                info.message = result;
            }
            else
            {
                GetJson.GetTransformData(result, ref info, url);
            }
            return info;
        }

        /// <summary>
        /// 在设置的地址（ServiceIPList）中查找应答 getRestInfo 的服务器，结果放入 hsAllServiceIp
        /// </summary>
        public void GetAllServiceIP()
        {
            Hashtable hs = new Hashtable();
            // The table is replaced, not cleared, and the method returns at once. The new table
            // fills as the probes finish, each within about 3 seconds; code still holding the old
            // table keeps the old results.
            hsAllServiceIp = hs;
            foreach (string ip in Forms.Instance().ServiceIPList.Split(','))
            {
                string strIp = ip.Trim();
                if (strIp == "")
                    continue;
                // strIp is declared inside the loop, so each queued delegate captures its own
                // address.
                ThreadPool.QueueUserWorkItem(delegate (object o)
                {
                    string url = "http://" + strIp + Forms.Instance().getRestInfo;
                    string result = "";
                    if (AsynchronousGetUrlInfo(url, ref result, false, 3))
                    {
                        RestInfo info = new RestInfo();
                        GetJson.GetTransformData(result, ref info, url);
                        if (info.statusCode == "200")
                        {
                            // Several probes can finish at the same moment, so writes are made
                            // under the table's SyncRoot.
                            lock (hs.SyncRoot)
                            {
                                // Keyed by address, so an address repeated in the list ends up as
                                // one entry.
                                hs[strIp] = info.restName;
                            }
                        }
                    }
                });
            }
        }
    }

    public class GetMixi8Link
    {
        //云服务器收的链接
        public static string createMixi8Link(string url)
        {
            // Returns the URL unchanged.
            return url;
        }
    }
}

/*
 * Fetches a URL with a blocking GET and returns the body decoded as UTF-8, reporting success
 * through a ref flag instead of throwing. The delegate type beside it takes no arguments and
 * returns nothing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace GarbeFen
{
    /// <summary>
    /// BrowserTimeout 异步执行的工作函数
    /// </summary>
    public delegate void DoHandler();

    public class GetUrlSource
    {
        /// <summary>
        /// GET 网址，返回页面内容；ok 表示是否取到。失败时 isHandlerMsg 为 true 返回错误信息，否则返回空
        /// </summary>
        public static string MethodUrlSource(string url, int timeoutSecond, ref bool ok, bool isHandlerMsg)
        {
            // Cleared first so that every exit, including the exception path, leaves ok false
            // unless the whole body was read.
            ok = false;
            try
            {
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
                // The same number of seconds bounds both the wait for a response and each read of
                // the body. For example, 10 gives 10000 ms for each.
                request.Timeout = timeoutSecond * 1000;
                request.ReadWriteTimeout = timeoutSecond * 1000;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    string text = reader.ReadToEnd();
                    ok = true;
                    return text;
                }
            }
            catch (Exception e)
            {
                // Any failure returns the exception message or an empty string, and ok stays false
                // either way. This includes a timeout and an HTTP error status, which GetResponse
                // throws as a WebException.
                return isHandlerMsg ? e.Message : "";
            }
        }
    }
}

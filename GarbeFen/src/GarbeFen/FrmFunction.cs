/*
 * Gives page script two string-in, string-out calls: ShowMsg opens a FrmMsg of the parsed type,
 * and GetUrlInfo returns the fetched text or a fixed timeout marker.
 */
namespace GarbeFen
{
    /// <summary>
    /// 页面脚本通过 Global.CallMethod 调用的方法：参数和返回值都是字符串
    /// </summary>
    public class FrmFunction
    {
        /// <summary>
        /// 提示消息：1 成功，2 失败，3 警告；三秒后自动关闭
        /// </summary>
        public string ShowMsg(string msgType)
        {
            // int.Parse throws on anything that is not an integer, so the script must pass the
            // type as a digit string such as "1".
            FrmMsg msg = new FrmMsg(int.Parse(msgType));
            msg.Show();
            return "";
        }

        /// <summary>
        /// 在限定的秒数内取网址的内容
        /// </summary>
        public string GetUrlInfo(string url, string timeoutSecond)
        {
            BrowserTimeout timeout = new BrowserTimeout();
            // A true result from BrowserTimeout.GetUrlInfo means the time ran out; only then is
            // "error: timeout" returned instead of RetStr.
            if (timeout.GetUrlInfo(url, int.Parse(timeoutSecond)))
            {
                return "error: timeout";
            }
            return timeout.RetStr;
        }
    }
}

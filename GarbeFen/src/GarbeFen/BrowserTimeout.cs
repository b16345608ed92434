/*
 * Runs the Do delegate asynchronously and blocks the caller until it finishes or the time limit
 * passes, returning true on timeout or failure and false on success. GetUrlInfo stores the URL,
 * points Do at MethodUrl and waits, while MethodUrl fills RetStr and blResult. The waiting thread
 * and the callback share mBoTimeout and mTimeoutObject.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace GarbeFen
{
    public class BrowserTimeout
    {
        /// <summary>
        ///     代理函数
        /// </summary>
        public DoHandler Do;

        /// <summary>
        ///     工作函数是否超时
        /// </summary>
        private bool mBoTimeout;

        /// <summary>
        ///     线程执行与等待间同步对象
        /// </summary>
        private ManualResetEvent mTimeoutObject;

        public string RetStr = "";
        public bool blResult = false;

        /// <summary>
        ///     记录访问得URL地址
        /// </summary>
        private string url = "";

        public BrowserTimeout()
        {
            // Starts signaled; DoWithTimeout resets it before each run.
            mTimeoutObject = new ManualResetEvent(true);
        }

        public bool DoWithTimeout(TimeSpan timeSpan)
        {
            if (Do == null)
                return false;
            // Must run before BeginInvoke, or a signal left by an earlier run would let WaitOne
            // return at once.
            mTimeoutObject.Reset();
            //初始化为超时
            mBoTimeout = true;
            //开始异步操作  
            Do.BeginInvoke(DoAsyncCallBack, null);
            //等到信号, 如过指定时间没有收到信号则认为已经超时
            if (!mTimeoutObject.WaitOne(timeSpan, false))
            {
                //超时
                mBoTimeout = true;
            }
            // After a timeout the work keeps running, and its callback can still write RetStr and
            // set mBoTimeout to false after this returns.
            return mBoTimeout;
        }

        /// <summary>
        ///     异步回调函数
        /// </summary>
        /// <param name="result"></param>
        private void DoAsyncCallBack(IAsyncResult result)
        {
            try
            {
                //获取调用返回值
                Do.EndInvoke(result);
                //工作函数没有超时
                mBoTimeout = false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                mBoTimeout = true;
            }
            finally
            {
                // Set in finally so the waiting thread is released whether the work succeeded or
                // threw.
                mTimeoutObject.Set();
            }
        }

        public bool GetUrlInfo(string url, int timeoutSecond)
        {
            this.url = url;
            Do = MethodUrl;
            // The wait is in seconds: 10 gives a 10-second wait, separate from the 30 that
            // MethodUrl passes to MethodUrlSource.
            return DoWithTimeout(new TimeSpan(0, 0, 0, timeoutSecond));
        }

        /// <summary>
        ///     加载URL
        /// </summary>
        public void MethodUrl()
        {
            RetStr = GetUrlSource.MethodUrlSource(url, 30, ref blResult, true);
        }
    }
}

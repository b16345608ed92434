// Stand-in for the WindowsForms layer of CefGlue (Xilium.CefGlue.WindowsForms): the browser control
// and its event arguments. Chromium is a renderer and is not rebuilt here: the control fetches the
// page over HTTP (or reads a local file), shows its text plainly, and raises LoadEnd with the url and
// the HTTP status code the server answered. When no page comes back it shows the error, as Chromium
// shows its error page, under Chromium's error url. Before LoadEnd each page gets a new script
// context, handed to the application's render-process handler.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Xilium.CefGlue.WindowsForms
{
    public class CefWebBrowser : Control
    {
        private const string ErrorUrl = "data:text/html,chromewebdata";
        private TextBox page;
        private CefBrowser browser;
        private bool started;

        /// <summary>The panel the browser is placed in; the stand-in needs nothing from it.</summary>
        public CefWebBrowser(Panel panel)
        {
            page = new TextBox();
            page.Multiline = true;
            page.ReadOnly = true;
            page.ScrollBars = ScrollBars.Vertical;
            page.Dock = DockStyle.Fill;
            Controls.Add(page);
            browser = new CefBrowser(this);
        }

        public string StartUrl { get; set; }

        public CefBrowser Browser
        {
            get { return browser; }
        }

        public event EventHandler<LoadEndEventArgs> LoadEnd;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!started && !string.IsNullOrEmpty(StartUrl))
            {
                started = true;
                Load(StartUrl);
            }
        }

        internal void Load(string url)
        {
            ThreadPool.QueueUserWorkItem(delegate { Fetch(url); });
        }

        private void Fetch(string url)
        {
            int status = 0;
            string text;
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    HttpWebResponse response;
                    try
                    {
                        response = (HttpWebResponse) WebRequest.Create(url).GetResponse();
                    }
                    catch (WebException e)
                    {
                        response = e.Response as HttpWebResponse;
                        if (response == null) throw;
                    }
                    using (response)
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        status = (int) response.StatusCode;
                        url = response.ResponseUri.AbsoluteUri;
                        text = reader.ReadToEnd();
                    }
                }
                else
                {
                    text = File.ReadAllText(url);
                    status = 200;
                }
                text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(text, "<[^>]*>", "\n"), @"\s*\n\s*", "\r\n")).Trim();
            }
            catch (Exception e)
            {
                text = url + "\r\n" + e.Message;
                url = ErrorUrl;
            }
            try
            {
                InvokeIfRequired(() => Loaded(url, status, text));
            }
            catch (InvalidOperationException)
            {
                //窗口已关闭
            }
        }

        private void Loaded(string url, int status, string text)
        {
            if (IsDisposed) return;
            page.Text = text;
            //Mono leaves the docked text box one line high until laid out again
            PerformLayout();
            CefFrame frame = browser.GetMainFrame();
            frame.Url = url;
            //as Chromium does when a page's script context is made
            frame.Context = new CefV8Context();
            if (CefRuntime.RenderProcessHandler != null) CefRuntime.RenderProcessHandler.ContextCreated(browser, frame, frame.Context);
            EventHandler<LoadEndEventArgs> handler = LoadEnd;
            if (handler != null) handler(this, new LoadEndEventArgs(frame, status));
        }

        internal void InvokeIfRequired(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        // Nothing in GarbeFen listens for a crash, and no plugin or render process runs here.
        internal void OnPluginCrashed(PluginCrashedEventArgs e)
        {
        }

        internal void OnRenderProcessTerminated(RenderProcessTerminatedEventArgs e)
        {
        }
    }

    public class LoadEndEventArgs : EventArgs
    {
        public LoadEndEventArgs(CefFrame frame, int httpStatusCode)
        {
            Frame = frame;
            HttpStatusCode = httpStatusCode;
        }

        public CefFrame Frame { get; private set; }
        public int HttpStatusCode { get; private set; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
    }

    public class LoadingStateChangeEventArgs : EventArgs
    {
    }

    public class PluginCrashedEventArgs : EventArgs
    {
        public PluginCrashedEventArgs(string pluginPath)
        {
        }
    }

    public class RenderProcessTerminatedEventArgs : EventArgs
    {
        public RenderProcessTerminatedEventArgs(CefTerminationStatus status)
        {
        }
    }
}

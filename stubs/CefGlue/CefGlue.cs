// Stand-in for the core types of CefGlue (Xilium.CefGlue), the .NET binding of the Chromium
// Embedded Framework. Chromium is a renderer and is not rebuilt here: no browser process is started,
// and a frame's page is fetched by the stand-in control CefWebBrowser (WindowsForms.cs).
using Xilium.CefGlue.WindowsForms;

namespace Xilium.CefGlue
{
    public static class CefRuntime
    {
        /// <summary>Hands the application's hooks what Chromium would hand them at start.</summary>
        public static void Initialize(CefApp app)
        {
            app.Start();
        }
    }

    public abstract class CefApp
    {
        internal void Start()
        {
            OnBeforeCommandLineProcessing("", new CefCommandLine());
            GetRenderProcessHandler();
        }

        protected virtual void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
        }

        protected virtual CefRenderProcessHandler GetRenderProcessHandler()
        {
            return null;
        }
    }

    public sealed class CefCommandLine
    {
    }

    public abstract class CefRenderProcessHandler
    {
    }

    public enum CefTerminationStatus
    {
    }

    /// <summary>Chromium calls these when a plugin or the render process dies; here none runs.</summary>
    public abstract class CefRequestHandler
    {
        protected virtual void OnPluginCrashed(CefBrowser browser, string pluginPath)
        {
        }

        protected virtual void OnRenderProcessTerminated(CefBrowser browser, CefTerminationStatus status)
        {
        }
    }

    public sealed class CefBrowser
    {
        private CefFrame mainFrame;

        internal CefBrowser(CefWebBrowser control)
        {
            mainFrame = new CefFrame(control);
        }

        public CefFrame GetMainFrame()
        {
            return mainFrame;
        }
    }

    public sealed class CefFrame
    {
        private CefWebBrowser control;

        internal CefFrame(CefWebBrowser control)
        {
            this.control = control;
        }

        /// <summary>The url of the page shown last.</summary>
        public string Url { get; internal set; }

        /// <summary>Loads an http(s) url or a local file path.</summary>
        public void LoadUrl(string url)
        {
            control.Load(url);
        }
    }
}

// Stand-in for the core types of CefGlue (Xilium.CefGlue), the .NET binding of the Chromium
// Embedded Framework. Chromium is a renderer and is not rebuilt here: no browser process is started,
// and a frame's page is fetched by the stand-in control CefWebBrowser (WindowsForms.cs). No script
// engine runs either: a page's script objects are values held in memory (CefV8Value).
using System.Collections.Generic;
using Xilium.CefGlue.WindowsForms;

namespace Xilium.CefGlue
{
    public static class CefRuntime
    {
        /// <summary>The application's render-process handler, told of each page's script context.</summary>
        internal static CefRenderProcessHandler RenderProcessHandler;

        /// <summary>Hands the application's hooks what Chromium would hand them at start.</summary>
        public static void Initialize(CefApp app)
        {
            RenderProcessHandler = app.Start();
        }
    }

    public abstract class CefApp
    {
        internal CefRenderProcessHandler Start()
        {
            OnBeforeCommandLineProcessing("", new CefCommandLine());
            return GetRenderProcessHandler();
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
        internal void ContextCreated(CefBrowser browser, CefFrame frame, CefV8Context context)
        {
            OnContextCreated(browser, frame, context);
        }

        protected virtual void OnContextCreated(CefBrowser browser, CefFrame frame, CefV8Context context)
        {
        }
    }

    /// <summary>A page's script context: made anew for each page the control loads.</summary>
    public sealed class CefV8Context
    {
        private CefV8Value global = new CefV8Value();

        public CefV8Value GetGlobal()
        {
            return global;
        }
    }

    /// <summary>A script value: a string, a function backed by a handler, or an object holding named values.</summary>
    public sealed class CefV8Value
    {
        private string stringValue = "";
        private string functionName;
        private CefV8Handler handler;
        private Dictionary<string, CefV8Value> values = new Dictionary<string, CefV8Value>();

        public static CefV8Value CreateString(string value)
        {
            return new CefV8Value { stringValue = value };
        }

        public static CefV8Value CreateFunction(string name, CefV8Handler handler)
        {
            return new CefV8Value { functionName = name, handler = handler };
        }

        public string GetStringValue()
        {
            return stringValue;
        }

        public CefV8Value GetValue(string key)
        {
            CefV8Value value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        public bool SetValue(string key, CefV8Value value, CefV8PropertyAttribute attribute = CefV8PropertyAttribute.None)
        {
            values[key] = value;
            return true;
        }

        /// <summary>Calls the function as a page's script does; null when the handler reports an exception.</summary>
        public CefV8Value ExecuteFunction(CefV8Value obj, CefV8Value[] arguments)
        {
            CefV8Value returnValue;
            string exception;
            handler.Call(functionName, obj, arguments, out returnValue, out exception);
            return exception == null ? returnValue : null;
        }
    }

    public enum CefV8PropertyAttribute
    {
        None = 0,
    }

    public abstract class CefV8Handler
    {
        internal bool Call(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            return Execute(name, obj, arguments, out returnValue, out exception);
        }

        protected abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);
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

        /// <summary>The control shows no sub-frames, so its one frame is the main frame.</summary>
        public bool IsMain
        {
            get { return true; }
        }

        /// <summary>The script context of the page shown last.</summary>
        internal CefV8Context Context { get; set; }

        public CefV8Context GetV8Context()
        {
            return Context;
        }

        /// <summary>Loads an http(s) url or a local file path.</summary>
        public void LoadUrl(string url)
        {
            control.Load(url);
        }
    }
}

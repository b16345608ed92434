/*
 * Defines tooltip event data with a Handled flag that receivers can set. It also defines a request
 * handler that passes CEF plugin crashes and render-process terminations to its CefWebBrowser as
 * events.
 */
using System;
using System.Windows.Forms;

namespace Xilium.CefGlue.WindowsForms
{
    public class TooltipEventArgs : EventArgs
    {
        public TooltipEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Set only through the constructor.
        /// </summary>
        public string Text { get; private set; }
        public bool Handled { get; set; }
    }

    internal sealed class CefWebRequestHandler : CefRequestHandler
    {
        public CefWebRequestHandler(CefWebBrowser core)
        {
            _core = core;
        }

        protected override void OnPluginCrashed(CefBrowser browser, string pluginPath)
        {
            // Each callback wraps its data in new event args and hands them to the owner through
            // InvokeIfRequired.
            _core.InvokeIfRequired(() => _core.OnPluginCrashed(new PluginCrashedEventArgs(pluginPath)));
        }

        protected override void OnRenderProcessTerminated(CefBrowser browser, CefTerminationStatus status)
        {
            _core.InvokeIfRequired(() => _core.OnRenderProcessTerminated(new RenderProcessTerminatedEventArgs(status)));
        }

        private readonly CefWebBrowser _core;
    }
}

/*
 * Gives CEF a single CefWebRenderProcessHandler and leaves command-line processing unchanged.
 */
namespace Xilium.CefGlue.WindowsForms
{
    public class CefWebApp : CefApp
    {
        private CefWebRenderProcessHandler _renderProcessHandler = new CefWebRenderProcessHandler();

        protected override void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
        }

        protected override CefRenderProcessHandler GetRenderProcessHandler()
        {
            // The same instance is returned on every call.
            return _renderProcessHandler;
        }
    }
}

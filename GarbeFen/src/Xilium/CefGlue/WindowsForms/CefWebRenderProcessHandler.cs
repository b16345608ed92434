/*
 * Puts a global JavaScript function named CallMethod into every new V8 context. Each call is
 * forwarded to Global.CallMethod together with the browser the context belongs to. The first
 * argument is the method name, the remaining arguments are converted to strings, and the string
 * that comes back becomes the script's return value.
 */
using GarbeFen;

namespace Xilium.CefGlue.WindowsForms
{
    internal sealed class CefWebRenderProcessHandler : CefRenderProcessHandler
    {
        protected override void OnContextCreated(CefBrowser browser, CefFrame frame, CefV8Context context)
        {
            //页面脚本以 CallMethod(方法名, 参数…) 调用 FrmFunction 的方法
            context.GetGlobal().SetValue("CallMethod", CefV8Value.CreateFunction("CallMethod", new CallMethodHandler(browser)));
        }
    }

    internal sealed class CallMethodHandler : CefV8Handler
    {
        private readonly CefBrowser _browser;

        public CallMethodHandler(CefBrowser browser)
        {
            _browser = browser;
        }

        /// <summary>
        /// Returning true tells CEF the call was handled. When exception is set, it is raised in
        /// the script instead of a value being returned.
        /// </summary>
        protected override bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            returnValue = null;
            exception = null;
            if (arguments.Length == 0)
            {
                exception = "CallMethod: the method name is missing";
                return true;
            }
            // For example, CallMethod("open", "x", "y") gives the name "open" and a parameter
            // array of length 2. A call with only the name gives an empty array.
            string[] paramValues = new string[arguments.Length - 1];
            for (int i = 1; i < arguments.Length; i++)
            {
                paramValues[i - 1] = arguments[i].GetStringValue();
            }
            returnValue = CefV8Value.CreateString(Global.CallMethod(_browser, arguments[0].GetStringValue(), paramValues));
            return true;
        }
    }
}

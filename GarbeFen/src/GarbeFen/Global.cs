/*
 * Lets browser-side callers run a method by name, with string arguments, on one lazily created
 * FrmFunction, and returns the result as text. Only public instance or static methods declared on
 * FrmFunction itself are found.
 */
using System;
using System.Reflection;
using Xilium.CefGlue;

namespace GarbeFen
{
    internal class Global
    {
        private const string ERROR_CALL_NOTFOUND = "error: this method can not be found.";
        private const string ERROR_CALL_PARAMETER = "error: parameter is incorrect";
        private static object form = null;

        internal static string CallMethod(CefBrowser browser, string methodName, string[] paramValues)
        {
            Type type = null;

            // Created on the first call and reused for every later call.
            if (form == null)
            {
                form = new FrmFunction();
            }

            type = form.GetType();

            MethodInfo method = type.GetMethod(methodName,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);

            //查找传入的方法是否存在
            if (method == null)
            {
                return ERROR_CALL_NOTFOUND;
            }

            //取出参数后，检查传进来的参数数目是否正确
            ParameterInfo[] infos = method.GetParameters();
            // Only the argument count is checked. The arguments are passed as strings, so a
            // parameter of another type makes Invoke throw, and that exception reaches the caller.
            if (paramValues.Length != infos.Length)
            {
                return ERROR_CALL_PARAMETER;
            }

            object result = method.Invoke(form, paramValues);

            string retstr = string.Empty;
            // Void methods and null results give an empty string.
            if (result != null) retstr = result.ToString();

            return retstr;
        }
    }
}

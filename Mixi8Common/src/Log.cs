/*
 * Appends timestamped messages to a daily log file in a year-month folder under the application's
 * base directory. Each BugInfo call rebuilds the path template through ThreadInit, Initialize
 * expands its date and location tokens and creates missing folders, and then WriteLog appends to
 * the file. Path and _Path are shared static state, so Initialize must run before WriteLog.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

public class Log
{
    public Log()
    {
    }

    public static string FileName = "";

    private static void ThreadInit()
    {

        // For example, in March #MM# becomes 03, and on day 5 #DD# becomes 05.
        Log.Path = "#APP_PATH#\\#YYYY##MM#\\" + FileName + "#DD#.Log";
        Log.Initialize();
    }

    public static int GetLineNum()
    {
        // Skipping one frame leaves the caller at frame 0. Its line number is 0 when no debug
        // symbols are available.
        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(1, true);
        return st.GetFrame(0).GetFileLineNumber();

    }

    public static void BugInfo(String PageName, String MessageInfo = "", string LineCount = "")
    {
        ThreadInit();
        WriteLog("-----------------------------------------------------------------------------------------------------------------\r\n");
        WriteLog("[" + System.DateTime.Now.ToString() + "]： " + PageName + LineCount + MessageInfo + "\r\n\r\n");
    }
    
    private static String Path = "";
    private static String _Path = "";
    private static void Initialize()
    {
        if (Log.Path == "") throw new Exception("未指定日志文件路径");

        // _Path holds the expanded template and is the file that WriteLog opens.
        _Path = Log.Path;
        _Path = _Path.Replace("#YYYY#", System.DateTime.Now.Year.ToString());
        _Path = _Path.Replace("#YY#", System.DateTime.Now.Year.ToString());
        _Path = _Path.Replace("#Y#", System.DateTime.Now.Year.ToString());
        _Path = _Path.Replace("#M#", System.DateTime.Now.Month.ToString());
        _Path = _Path.Replace("#MM#", (System.DateTime.Now.Month < 10 ? "0" : "") + System.DateTime.Now.Month.ToString());
        _Path = _Path.Replace("#D#", System.DateTime.Now.Day.ToString());
        _Path = _Path.Replace("#DD#", (System.DateTime.Now.Day < 10 ? "0" : "") + System.DateTime.Now.Day.ToString());
        _Path = _Path.Replace("#H#", System.DateTime.Now.Hour.ToString());
        _Path = _Path.Replace("#HH#", (System.DateTime.Now.Hour < 10 ? "0" : "") + System.DateTime.Now.Hour.ToString());
        _Path = _Path.Replace("#APP_PATH#", AppDomain.CurrentDomain.BaseDirectory);
        _Path = _Path.Replace("#APP_NAME#", AppDomain.CurrentDomain.FriendlyName);
        _Path = _Path.Replace("#MY_APP#", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        String[] strs = _Path.Split(new Char[] { '\\' });
        // The first segment must contain a colon, such as a drive letter, or the path is rejected.
        if (strs[0].IndexOf(":") < 0) //with device
            throw new Exception("无法识别的路径 [0]");
        if (strs.Length < 2) throw new Exception("无法识别的路径 [1]");
        String _folder = "";
        if (strs.Length > 2)
        {
            _folder = strs[0];
            // The loop stops before the last segment, which is the file name, and creates each
            // parent folder in turn.
            for (int i = 1; i < strs.Length - 1; i++)
            {
                _folder += "\\" + strs[i];
                if (!Directory.Exists(_folder))
                    Directory.CreateDirectory(_folder);
            }
        }
    }

    private static void WriteLog(String msg)
    {
        FileStream fs = null;
        try
        {
            if (!File.Exists(_Path))
            {
                // Creating the file first lets the Append open below succeed.
                FileStream nfs = new FileStream(_Path, FileMode.Create);
                nfs.Close();
            }
            fs = new FileStream(_Path, FileMode.Append);
            byte[] bytes = Encoding.Default.GetBytes(msg.ToCharArray());
            fs.Write(bytes, 0, bytes.Length);
        }
        catch(Exception ex)
        {
            // Failures are caught here, so a failed write does not propagate to BugInfo's caller.
            String msg0 = ex.Message;
        }
        finally
        {
            if (fs != null) fs.Close();
        }
    }

}

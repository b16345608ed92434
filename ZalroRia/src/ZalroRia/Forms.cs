/*
 * Holds settings read from config.xml in the startup folder and offers modal dialog helpers and
 * HTTP checks against a local service whose address is built from LocalUrl and PortValue. Instance
 * returns one shared object, created the first time it is called. Init must run before the HTTP
 * methods or SaveConfigValue, because it creates cfg and fills the address fields. Each dialog
 * helper first shows an overlay form owned by the caller, then the modal dialog, and closes the
 * overlay once the dialog returns.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;

namespace ZalroRia
{
public class Forms {
	public string AutoRunService = "1";
	public string AutoRunUpdate = "1";	
	public int MonitorServiceInterval = 0;
	public string dataBaseVersion = "";
	public Config cfg = null;

	public string PortValue = "";
	public string DownLoadUrl = "";
	public string LocalUrl = "";
    public string isRecordLog = "";

	public static Forms MyForms=null;
	public Forms(){}
	
	public static Forms Instance(){
		if(MyForms==null)
		{
			MyForms=new Forms();
		}
		return MyForms;
	}
	public void Init(){
		cfg = new Config(Application.StartupPath + "\\config.xml");
		AutoRunUpdate = cfg.ReadString("AutoRunUpdate", "value");
		PortValue = cfg.ReadString("Port", "value");
		LocalUrl = cfg.ReadString("LocalUrl", "value");
        isRecordLog = cfg.ReadString("IsRecordLog", "value");
		// A missing or non-numeric value leaves MonitorServiceInterval at 0, because TryParse
		// writes 0 when it fails.
		int.TryParse( cfg.ReadString("MonitorServiceInterval", "value"),out MonitorServiceInterval);
		dataBaseVersion = cfg.ReadString(@"DataBaseVersion", "value");
		DownLoadUrl = cfg.ReadString(@"DownLoadUrl", "value");
    }
	
	public bool MsgYesOrNo(string MsgInfo,Form MyForm){
		Form div=Instance().Displaydiv(MyForm);
		FrmMsgYesOrNo frm = new FrmMsgYesOrNo(MsgInfo);
		// A minimized owner has no visible area to centre on, so the dialog is centred on the
		// screen instead.
		if (MyForm.WindowState == FormWindowState.Minimized)
		{
			frm.StartPosition = FormStartPosition.CenterScreen;
		}
		// Only a Yes result returns true; any other result, including closing the dialog, returns
		// false, and the overlay is closed in both branches.
		if(frm.ShowDialog()==System.Windows.Forms.DialogResult.Yes)
		{
			div.Close();
			return true;
		}else{
			div.Close();
     		return false;
    	}
	}
    public bool MyShowForm(Form ShowForm, Form MyForm)
    {
        Form div = Instance().Displaydiv(MyForm);

        if (MyForm.WindowState == FormWindowState.Minimized)
        {
            ShowForm.StartPosition = FormStartPosition.CenterScreen;
        }

        if (ShowForm.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
        {
            div.Close();
            return true;
        }
        else
        {
            div.Close();
            return false;
        }
    }
	public void MsgYes(string MsgInfo,Form MyForm){
		Form div=Instance().Displaydiv(MyForm);
		FrmMsgYes frm=new FrmMsgYes(MsgInfo);
		if (MyForm.WindowState == FormWindowState.Minimized)
		{
			frm.StartPosition = FormStartPosition.CenterScreen;
		}
		frm.ShowDialog();
		div.Close();
	}

        /// <summary>
        /// 存储key-value
        /// </summary>
        /// <param name="section">配置节点</param>
        /// <param name="strVal">配置值</param>
        public void SaveConfigValue(string section, string strVal)
        {
            cfg.UpdateString(section, "value", strVal);
        }

    /// <summary>
    /// 判断主项目能否访问
    /// </summary>
	public bool OpenStartMainService(){
		try
        {
            // The URL is plain concatenation, so any separator such as the colon before the port
            // must already be part of LocalUrl or PortValue.
            HttpWebRequest myRequest = (HttpWebRequest)HttpWebRequest.Create("http://" + LocalUrl + PortValue + "/canyin-main");
			myRequest.Timeout =30000;
			myRequest.ReadWriteTimeout = 30000;
			myRequest.AllowAutoRedirect = false;
			// This raises the process-wide connection limit, which affects every later request
			// made through ServicePointManager.
			System.Net.ServicePointManager.DefaultConnectionLimit = 6000;
			StreamReader reader = new StreamReader(myRequest.GetResponse().GetResponseStream(), System.Text.Encoding.UTF8);
			string rev = reader.ReadToEnd();
			reader.Close();
		}
		catch (Exception e1)
        {
            return false;
		}
        // Reaching here means the request and the read finished without an exception; the body
        // itself is not inspected.
        return true;
	}
	
	public bool GetVersion(){
        string returnValue = "";
        bool bSign = false;
        try
        {
            // If no process named tomcat7 is running, the method returns false without sending any
            // request.
            Process[] p = Process.GetProcessesByName("tomcat7");

            if (p.Length == 0)
            {
                returnValue = "tomcat7服务未开启！！";
                return bSign;
            }

            bSign = false;

            HttpWebRequest myRequest = (HttpWebRequest)HttpWebRequest.Create("http://" + LocalUrl + PortValue + "/canyin-frontdesk/open/rest/ajax/getRestInfo");
            myRequest.Timeout = 30000;
            myRequest.ReadWriteTimeout = 30000;
            myRequest.AllowAutoRedirect = false;
            System.Net.ServicePointManager.DefaultConnectionLimit = 6000;
            StreamReader reader = new StreamReader(myRequest.GetResponse().GetResponseStream(), Encoding.UTF8);
            String rev = reader.ReadToEnd();
            reader.Close();

            Log.BugInfo("接收送数据：", rev, "");

            GC.Collect();

            RestInfo restInfo = new RestInfo();
            // The JSON reply is mapped into RestInfo, and only a statusCode of "200" makes the
            // method return true.
            GetJson.GetTransformData(rev, ref restInfo);

            if (restInfo.statusCode == "200")
            {
                returnValue = restInfo.currenVersion;
                bSign = true;
            }
            else 
            {
                returnValue = restInfo.message;
            }
        }
        catch (Exception e)
        {
            // Any exception, including a timeout, is logged and the method returns false.
            returnValue = e.Message;
            Log.BugInfo("获取版本号失败！", e.ToString(), "");
        }
        return bSign;
    }

	/// <summary>
	/// The overlay is shown modelessly with myform as its owner, so it stays above the caller while
	/// the dialog runs; callers must close the returned form.
	/// </summary>
	public Form Displaydiv(Form myform){
		FrmDiv frm=new FrmDiv(myform);
		frm.Show(myform);
		return frm;
	}
}
}

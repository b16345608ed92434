/*
 * Holds the cashier client's shared state in one instance created on first use. Init reads
 * settings from config.xml beside the executable and puts the port in front of the request paths.
 * It also reads the installed version from the registry and, if present, the page texts file. The
 * Update methods change a field and write it back to the file. Other methods ask the local server
 * for restaurant details, show message dialogs over a shading form, and open URLs in the bundled
 * browser or through the shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Mixi8Common;
using Mixi8Control;

namespace QuasaRen
{
    /// <summary>
    /// 收银客户端的状态和设置（config.xml）
    /// </summary>
    public class Forms
    {
        public Config cfg = null;

        public string SelServerIP = "";
        public string HistorySelServerIP = "";
        public string SelBtnID = "";
        public string PortValue = "";
        public string LocalUrl = "";
        public string getRestInfo = "";         //端口+路径，接在 "http://"+IP 后
        public string bindCloudAccount = "";    //端口+路径，接在 "http://"+LocalUrl 后
        public string ServiceIPList = "";       //刷新时查找的服务器地址，逗号分隔
        public string getCloudRestUrl = "";
        public string getIdentifyingCodeUrl = "";
        public string getRegisterUrl = "";

        public string QuasaRenVersion = "";     //安装的客户端版本（注册表 DisplayVersion）
        public bool IsServerBandCloudAccount = false;
        public string SelIp = "";
        public string localRestId = "";
        public string localRestName = "";
        public RestInfo SelRestInfo = new RestInfo();
        public FrmMain MyFrmMain = null;
        public string[] MainPageInfo = null;    //各功能页的说明文字

        private static Forms MyForms = null;

        /// <summary>
        /// Created on the first call, without locking. Init must run before the config-backed
        /// fields or the Update methods are used, because cfg stays null until then.
        /// </summary>
        public static Forms Instance()
        {
            if (MyForms == null)
            {
                MyForms = new Forms();
            }
            return MyForms;
        }

        public void Init()
        {
            // A missing file gives an empty config, so every setting below reads as an empty
            // string.
            cfg = new Config(Application.StartupPath + "\\config.xml");
            SelServerIP = cfg.ReadString("SelServerIP", "value");
            HistorySelServerIP = cfg.ReadString("HistorySelServerIP", "value");
            SelBtnID = cfg.ReadString("SelBtnID", "value");
            PortValue = cfg.ReadString("Port", "value");
            LocalUrl = cfg.ReadString("LocalUrl", "value");
            getRestInfo = PortValue + cfg.ReadString("GetRestInfo", "value");
            bindCloudAccount = PortValue + cfg.ReadString("BindCloudAccount", "value");
            ServiceIPList = cfg.ReadString("ServiceIPList", "value");
            getCloudRestUrl = cfg.ReadString("CloudRestUrl", "value");
            getIdentifyingCodeUrl = cfg.ReadString("IdentifyingCodeUrl", "value");
            getRegisterUrl = cfg.ReadString("RegisterUrl", "value");

            try
            {
                // Tries the plain uninstall key and then the Wow6432Node copy. The version stays
                // empty if neither holds DisplayVersion, and any registry error is only logged.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{3CE85AD9-57A2-44A2-9D07-2DD617F2B1BA}");
                if (key == null)
                {
                    key = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{3CE85AD9-57A2-44A2-9D07-2DD617F2B1BA}");
                }
                if (key != null && key.GetValue("DisplayVersion") != null)
                {
                    QuasaRenVersion = key.GetValue("DisplayVersion").ToString();
                }
            }
            catch (Exception ex)
            {
                Log.BugInfo("读取客户端版本失败！", ex.ToString(), "");
            }

            string infoFile = Application.StartupPath + "\\MainPageInfo.txt";
            if (File.Exists(infoFile))
            {
                string[] lines = File.ReadAllLines(infoFile, Encoding.UTF8);
                // Fewer than 10 lines leaves MainPageInfo null, so readers must handle null. The
                // file is read as UTF-8.
                if (lines.Length >= 10)
                {
                    MainPageInfo = lines;
                }
            }
        }

        public void UpdateSelBtnID(string value)
        {
            SelBtnID = value;
            // The field is set first, then the whole config file is saved at once.
            cfg.UpdateString("SelBtnID", "value", value);
        }

        public void UpdateServerIP(string ip)
        {
            SelServerIP = ip;
            cfg.UpdateString("SelServerIP", "value", ip);
        }

        public void UpdateHistorySelServerIP(string value)
        {
            HistorySelServerIP = value;
            cfg.UpdateString("HistorySelServerIP", "value", value);
        }

        /// <summary>
        /// 服务器管理程序是否装在客户端旁边
        /// </summary>
        public bool IsZalroRia()
        {
            // Looks for ZalroRia\ZalroRia.exe in a folder beside the client's own folder, under
            // the parent of the startup directory.
            return File.Exists(Path.Combine(Path.Combine(Path.GetDirectoryName(Application.StartupPath), "ZalroRia"), "ZalroRia.exe"));
        }

        /// <summary>
        /// 向本机服务器取餐厅信息；服务器不应答时返回 false
        /// </summary>
        public bool GetRestId(ref string RestId, ref string RestName, ref string IsBandCloudAccount, ref string LocalServerVersions)
        {
            RestInfo info = GetServiceIP.Instance().GetUrlRestInfo("http://" + LocalUrl + getRestInfo, 20);
            // Both a failed request and a reply other than 200 return false and leave the ref
            // arguments unchanged.
            if (info.statusCode != "200")
            {
                return false;
            }
            // Fields missing from the JSON become empty strings, and the bound flag defaults to
            // "0".
            RestId = info.restId ?? "";
            RestName = info.restName ?? "";
            IsBandCloudAccount = info.isBandCloudAccount ?? "0";
            LocalServerVersions = info.currenVersion ?? "";
            return true;
        }

        //1 前台服务不可用，2 后台服务不可用
        public void ShowInfo1(Form owner, int code)
        {
            // Any code other than 1 shows the second message.
            if (code == 1)
            {
                ShowInfo2(owner, "前台服务不可用，请到服务管理开启！", false);
            }
            else
            {
                ShowInfo2(owner, "后台服务不可用，请到服务管理开启！", false);
            }
        }

        //blYesNo 为 true 时询问并返回回答
        public bool ShowInfo2(Form owner, string msg, bool blYesNo)
        {
            Form div = null;
            Form frm = null;
            if (blYesNo)
            {
                frm = new FrmMsgYesOrNo(msg);
            }
            else
            {
                frm = new FrmMsgYes(msg);
            }
            // With no owner, or a minimized or hidden one, the dialog is centred on the screen
            // instead.
            if (owner == null || owner.WindowState == FormWindowState.Minimized || !owner.Visible)
            {
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            if (owner != null)
            {
                // The shade is shown modelessly before the modal dialog and closed after it
                // returns, so the owner is dimmed exactly while the dialog is open.
                div = Displaydiv(owner);
            }
            // Only Yes counts, so confirming a one-button box also gives true. Closing with ×
            // gives false.
            bool blYes = frm.ShowDialog(owner) == DialogResult.Yes;
            if (div != null)
            {
                CloseDiv(div);
            }
            return blYes;
        }

        public Form Displaydiv(Form owner)
        {
            FrmDiv frm = new FrmDiv(owner);
            frm.Show(owner);
            return frm;
        }

        public void CloseDiv(Form div)
        {
            div.Close();
        }

        /// <summary>
        /// 在浏览窗口（GarbeFen.exe）中打开网页
        /// </summary>
        public void OpenBrower(string url)
        {
            try
            {
                Process process = new Process();
                // With shell execute turned off, the executable is started directly from the
                // startup folder.
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = Path.Combine(Application.StartupPath, "GarbeFen.exe");
                // The URL is wrapped in double quotes so that spaces or & in it stay within one
                // argument.
                process.StartInfo.Arguments = "\"" + url + "\"";
                process.Start();
            }
            catch (Exception ex)
            {
                Log.BugInfo("打开浏览窗口失败！", ex.ToString(), "");
            }
        }

        /// <summary>
        /// 用系统的浏览器打开网址
        /// </summary>
        public void OpenUrl(string url, Form owner)
        {
            try
            {
                // Passes the URL to the shell to open. A failure is logged and reported in a
                // dialog over owner.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                Log.BugInfo("打开网址失败！", ex.ToString(), "");
                ShowInfo2(owner, "打开网址失败：" + url, false);
            }
        }
    }
}

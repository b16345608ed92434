/*
 * Hosts a borderless, top-most CefGlue browser that fills the form, opens a given URL and is sized
 * by the caller. A size of exactly 650×540 changes the title and shows the form in the taskbar.
 * When a main-frame load ends on the data:text/html,chromewebdata URL or with status 404, 500 or
 * 503, the browser navigates to close.html in the startup folder. Otherwise, if the form now
 * measures 132×38, the whole process is killed.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Mixi8Common;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace GarbeFen
{
    public class FrmBrower : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private CefWebBrowser browser;

        public FrmBrower(string url, int FormWidth, int FormHeight)
        {
            InitializeComponent();

            Icon = Program.MyIcon;
            Text = Mixi8Config.SofteWareName + "餐饮系统";
            // Only this exact size gets the special title. Any other size keeps the software-name
            // title.
            if ((FormWidth == 650) && (FormHeight == 540))
            {
                Text = "完善基本信息资料"; //修改标题名称
                Icon = Program.MyIcon;
                ShowIcon = true;
                ShowInTaskbar = true;
            }

            Size = new Size(FormWidth, FormHeight);
            // Turns off WinForms cross-thread checks for every control in the process. The two
            // repeats change nothing further.
            Control.CheckForIllegalCrossThreadCalls = false; //取消非法保护
            Control.CheckForIllegalCrossThreadCalls = false; //取消非法保护
            Control.CheckForIllegalCrossThreadCalls = false; //取消非法保护
            // Needs panel1, so it must come after InitializeComponent has created the panel.
            browser = new CefWebBrowser(panel1)
            {
                StartUrl = url
            };
            browser.LoadEnd += browser_LoadEnd;
            browser.Dock = DockStyle.Fill;
            panel1.Controls.Add(browser);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new Panel();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(665, 513);
            panel1.TabIndex = 4;
            // 
            // FrmBrower
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(665, 513);
            ControlBox = false;
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "FrmBrower";
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Load += FrmBrower_Load;
            ResumeLayout(false);
        }

        private void browser_LoadError(object sender, LoadErrorEventArgs e)
        {
        }

        private void browser_LoadingStateChange(object sender, LoadingStateChangeEventArgs e)
        {
        }

        private void browser_LoadEnd(object sender, LoadEndEventArgs e)
        {
            // Only main-frame loads are tested, so errors in subframes never trigger the close
            // page.
            if (e.Frame.IsMain && ((e.Frame.Url == "data:text/html,chromewebdata") || (e.HttpStatusCode == 404) ||
                (e.HttpStatusCode == 503) || (e.HttpStatusCode == 500)))
            {
                browser.Browser.GetMainFrame().LoadUrl(Application.StartupPath + "\\close.html");
            }
            else
            {
                // This size test is the only way the form ends the process. Kill skips Dispose and
                // all other cleanup.
                if ((Width == 132) && (Height == 38))
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
        }

        private void FrmBrower_Load(object sender, EventArgs e)
        {
        }
    }
}

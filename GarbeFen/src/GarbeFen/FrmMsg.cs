/*
 * Shows a white, borderless 360×60 top-most message box whose background image depends on MsgType,
 * and closes it three seconds after it loads. MsgType 1 shows the success image and 2 the error
 * image. 3 shows a second error image, and any other value leaves the plain white background.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using Mixi8Resources;

namespace GarbeFen
{
    public class FrmMsg : Form
    {
        private System.ComponentModel.IContainer components = null;

        public FrmMsg(int MsgType)
        {
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false; //取消非法保护
            // Runs after InitializeComponent, so it overrides the Manual position set there.
            StartPosition = FormStartPosition.CenterScreen; //窗口居中
            switch (MsgType)
            {
                case 1: //成功
                    BackgroundImage = ImageResources.SuccessMsg;
                    break;
                case 2: //失败
                    BackgroundImage = ImageResources.ErrorMsg;
                    break;
                case 3: //警告
                    BackgroundImage = ImageResources.ErrorMsg1;
                    break;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        //定时几秒关闭窗体
        private void Form1_Load(object sender, EventArgs e)
        {
            // 3000 ms, so the form closes 3 seconds after Load.
            System.Timers.Timer closeTimer = new System.Timers.Timer(3000);
            // Raises Elapsed on the form's UI thread, so Close runs on the thread that owns the
            // form.
            closeTimer.SynchronizingObject = this; //在界面线程关闭，只关闭一次
            // Fires once instead of every 3 seconds.
            closeTimer.AutoReset = false;
            closeTimer.Elapsed += closeTimer_Elapsed;
            closeTimer.Start();
        }

        private void closeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ((System.Timers.Timer)sender).Dispose();
            Close();
        }

        private void method(object sender)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            ClientSize = new Size(360, 60);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            Name = "FrmMsg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Load += Form1_Load;
            ResumeLayout(false);
        }
    }
}

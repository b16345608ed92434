/*
 * Window that downloads an upgrade package on a thread-pool thread while a two-second timer shows
 * progress. The constructor queues DownloadFile, which resumes from the size of any existing
 * partial file and adds the bytes it receives to count. timer1_Tick reads count and FileLength to
 * update the bar and the label. Closing the form sets blCancelDownLoad, which the download loop
 * checks after each read. When the byte total equals the expected length, the file is launched and
 * the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.IO;

namespace ZalroRia
{
    public class FrmDownLoad : MyForm
    {
        /// <summary>
        /// Expected total size in bytes, supplied by the caller and used both for the completion
        /// check and as the progress bar maximum.
        /// </summary>
        private long FileLength;
        private long count = 0;
        private long sPosstion = 0;
        bool blCancelDownLoad = false;

        private IContainer components = null;
        private ProgressBar progressBar1;
        private Label lbSchedule;
        private Label label1;
        private System.Windows.Forms.Timer timer1;
        private Label label2;
        private MyButton btnCancel;

        public FrmDownLoad(string URL, string strFileName, long FileLength, string newVersion)
        {
            // Disabling the cross-thread check lets the worker set label2 and call Close without
            // going through the UI thread.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            InitializeComponent();
            Init("");
            label1.Text = newVersion + "升级包下载中……";
            this.FileLength = FileLength;
            WaitCallback callback1 = new WaitCallback((object x) => {

                this.DownloadFile(URL, strFileName);
            });
            ThreadPool.QueueUserWorkItem(callback1);
        }

        public void DownloadFile(string strUrl, string strFileName)
        {
            int bytesRead = 0;
            FileStream writer;
            Stream responseStream = null;
            if (File.Exists(strFileName))
            {
                writer = File.OpenWrite(strFileName);
                // Resumes after the bytes already on disk: a 300 KB partial file makes the request
                // start at byte 307200.
                sPosstion = writer.Length;
                writer.Seek(sPosstion, SeekOrigin.Current);
            }
            else
            {
                writer = new FileStream(strFileName, FileMode.Create);
                sPosstion = 0;
            }
            try
            {
                var request =
                    (HttpWebRequest)WebRequest.Create(strUrl);
                request.AddRange((int)sPosstion);
                var response =
                    (HttpWebResponse)request.GetResponse();
                responseStream = response.GetResponseStream();
                // A server that ignores the range sends the whole file, which is then written from the start.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    sPosstion = 0;
                    writer.SetLength(0);
                }

                byte[] buffer = new byte[1024];
                // count takes the resumed offset only while it is still zero, so the progress
                // counts bytes already on disk.
                if (count <= 0)
                    count += sPosstion;
                while ((bytesRead = responseStream.Read(buffer, 0, 1024)) > 0)
                {
                    if (blCancelDownLoad == true)//取消下载
                    {
                        break;
                    }
                    writer.Write(buffer, 0, bytesRead);
                    count += bytesRead;
                }
                writer.Close();
                responseStream.Close();
                // A cancelled or short transfer leaves count below FileLength, so nothing is
                // launched and the partial file stays on disk for a later resume.
                if (count == FileLength)
                {
                    System.Diagnostics.Process.Start(strFileName);
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Log.BugInfo("下载失败！", ex.ToString(), "");
                writer.Close();
                if (responseStream != null)
                {
                    responseStream.Close();
                }
                label2.Text = "下载失败，请重新下载！";
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            progressBar1.Maximum = (int)FileLength;
            progressBar1.Value = (int)count;
            // Each size is rounded to two decimals and parsed back to a double, which drops
            // trailing zeros, so 1572864 of 10485760 bytes shows as 1.5MB/10MB.
            lbSchedule.Text = string.Format("{0}/{1}",
                Convert.ToDouble((Convert.ToDouble(count.ToString()) / 1024.00 / 1024.00).ToString("F2")) + "MB",
                Convert.ToDouble((Convert.ToDouble(FileLength.ToString()) / 1024.00 / 1024.00).ToString("F2")) + "MB");
            System.Windows.Forms.Application.DoEvents();
        }

        private void FrmDownLoad_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This only sets the flag; the worker stops after its next read and then closes the
            // file.
            blCancelDownLoad = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label2 = new Label();
            this.label1 = new Label();
            this.lbSchedule = new Label();
            this.progressBar1 = new ProgressBar();
            this.btnCancel = new MyButton();
            this.SuspendLayout();
            // timer1
            this.timer1.Enabled = true;
            this.timer1.Interval = 2000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // label2
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label2.ForeColor = Color.Red;
            this.label2.Location = new Point(30, 171);
            this.label2.Name = "label2";
            this.label2.Size = new Size(428, 23);
            this.label2.TabIndex = 6;
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // label1
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(28, 94);
            this.label1.Name = "label1";
            this.label1.Size = new Size(304, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "2.1.0升级包下载中……";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // lbSchedule
            this.lbSchedule.BackColor = Color.Transparent;
            this.lbSchedule.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lbSchedule.ForeColor = Color.Black;
            this.lbSchedule.Location = new Point(315, 130);
            this.lbSchedule.Name = "lbSchedule";
            this.lbSchedule.Size = new Size(142, 23);
            this.lbSchedule.TabIndex = 3;
            this.lbSchedule.TextAlign = ContentAlignment.MiddleLeft;
            // progressBar1
            this.progressBar1.BackColor = SystemColors.ControlDarkDark;
            this.progressBar1.Location = new Point(35, 131);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(276, 23);
            this.progressBar1.TabIndex = 0;
            // btnCancel
            this.btnCancel.BackColor = Color.FromArgb(189, 189, 189);
            this.btnCancel.Cursor = Cursors.Hand;
            this.btnCancel.FlatAppearance.BorderColor = Color.FromArgb(189, 189, 189);
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(222, 222, 222);
            this.btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(222, 222, 222);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(198, 197);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 44);
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.button1_Click);
            // FrmDownLoad
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(476, 266);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbSchedule);
            this.Controls.Add(this.progressBar1);
            this.Name = "FrmDownLoad";
            this.Text = "升级包下载";
            this.FormClosing += new FormClosingEventHandler(this.FrmDownLoad_FormClosing);
            this.Controls.SetChildIndex(this.progressBar1, 0);
            this.Controls.SetChildIndex(this.lbSchedule, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.ResumeLayout(false);
        }
    }
}

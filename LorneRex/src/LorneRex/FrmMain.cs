/*
 * Drives the download-and-install form of the updater. The constructor works out the install
 * folder and the local zip path, and it starts DownloadFile once the form is first shown.
 * DownloadFile streams the package into a DownLoad folder, or reuses a same-sized file already
 * there, and then calls UnZip. UnZip extracts each entry into the install folder, runs the version
 * update step, and on success starts QuasaRen.exe and closes. The fields count, FileLength and
 * blCancelDownLoad are shared between the download loop and the closing handler. Every failure
 * path enables the close button.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;

namespace LorneRex
{
    public class FrmMain : System.Windows.Forms.Form
    {
        #region [ Designer generated code ]
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]

        public static extern bool ReleaseCapture();
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]

        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// Releasing the mouse capture and sending WM_SYSCOMMAND with SC_MOVE + HTCAPTION (0xF012)
        /// starts a window drag from the mouse-down point. This lets the borderless form be moved.
        /// </summary>
        private void MoveControl(Object sender, MouseEventArgs e)
        {
            //控件的移动
            ReleaseCapture();
            SendMessage(Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }


        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbSchedule;
        private System.Windows.Forms.ProgressBar progressBar1;

        #endregion
        private System.Windows.Forms.Button btnClose;
        /// <summary>
        /// Holds the response's ContentLength, which is -1 when the server sends no length; the
        /// progress and completion checks depend on this.
        /// </summary>
        long FileLength = 0;//远程文件的长度
        string strFileName = "";
        string ProcessNamePath = "";
        /// <summary>
        /// Running total of bytes written. The final completion test compares it with FileLength.
        /// </summary>
        private long count = 0;//保存进度条位置
        private long sPosstion = 0;//保存当前文档位置
        /// <summary>
        /// Set by Frm_FormClosing. The download loop checks it after every read.
        /// </summary>
        private bool blCancelDownLoad = false;//下载是否取消，默认为未取消状态

        public FrmMain()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            Control.CheckForIllegalCrossThreadCalls = false;

            this.MouseDown += new MouseEventHandler(MoveControl);
            this.Text = Program.Softewarename + "客户端自动升级";

            // Parent of the startup folder, with its trailing separator. For example, a
            // StartupPath of C:\App\Upd gives C:\App\. Both the DownLoad folder and the extraction
            // target are based on it.
            ProcessNamePath = Application.StartupPath.Substring(0, Application.StartupPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            if (!Directory.Exists(ProcessNamePath + "\\DownLoad"))
            {
                Directory.CreateDirectory(ProcessNamePath + "\\DownLoad");
            }

            strFileName = ProcessNamePath + "\\DownLoad\\" + Program.DownLoadUrl.Substring(Program.DownLoadUrl.LastIndexOf("/") + 1);
            this.label1.Text = "客户端同服务器端版本不一致，客户端" + Program.Mixi8Version + "下载中……";
            // 在界面线程中下载：下载循环用 DoEvents 保持界面响应，控件只由界面线程绘制
            this.Shown += delegate
            {
                // The delegate calls the download directly. Shown fires after the form is first
                // displayed, so the labels and progress bar exist before the loop starts updating
                // them.
                DownloadFile(Program.DownLoadUrl, strFileName);
            };
        }

        public void DownloadFile(string strUrl, string strFileName)
        {


            int byteRead = 0;
            FileStream fileStream = null;
            HttpWebResponse httpResp = null;
            try
            {

                // 远程文件发送请求，得到响应         
                HttpWebRequest httpReq = (HttpWebRequest)HttpWebRequest.Create(strUrl);
                httpResp = (HttpWebResponse)httpReq.GetResponse();
                FileLength = httpResp.ContentLength;//获得远程文件的长度
                // An existing local file whose length equals the remote length is treated as
                // already downloaded, and the code goes straight to UnZip. File.OpenWrite opens it
                // without truncating, so its length can still be read.
                if (File.Exists(strFileName))
                {
                    fileStream = File.OpenWrite(strFileName); //打开本地文件
                    if (fileStream.Length == FileLength)
                    {
                        label2.Text = "下载完成!";
                        fileStream.Close();
                        httpResp.Close();
                        GC.Collect();
                        UnZip();
                        return;
                    }
                    // A file of a different size is closed and deleted before a fresh copy is
                    // written. If the delete fails, the method stops, shows the path, and lets the
                    // user close.
                    try
                    {
                        fileStream.Close();
                        GC.Collect();
                        File.Delete(strFileName);
                    }
                    catch
                    {
                        label2.Text = "删除文件失败! " + strFileName;
                        httpResp.Close();
                        btnClose.Enabled = true;
                        return;
                    }
                }

                fileStream = new FileStream(strFileName, FileMode.Create);

                Stream resStream = httpResp.GetResponseStream();  //代表从请求的资源返回的数据流
                byte[] bArr = new byte[1024];
                if (count <= 0)
                    count += sPosstion;
                // Data is read in 1024-byte blocks. After each block the bar, the MB label and
                // DoEvents run, so closing the form is noticed before the next block is written.
                while ((byteRead = resStream.Read(bArr, 0, 1024)) > 0)
                {
                    if (blCancelDownLoad == true)
                    {
                        break;

                    }
                    fileStream.Write(bArr, 0, byteRead);
                    count += byteRead;
                    // The maximum is clamped to the range 0 to int.MaxValue. An unknown length
                    // (-1) therefore gives a maximum of 0, and the value is then held at 0.
                    progressBar1.Maximum = (int)Math.Min(Math.Max(FileLength, 0), int.MaxValue);
                    progressBar1.Value = (int)Math.Min(count, progressBar1.Maximum);
                    // For example, 1572864 bytes of 3145728 shows "1.50MB/3.00MB"; an unknown
                    // length shows as "-0.00MB".
                    lbSchedule.Text = ((Convert.ToDouble(count) / 1024 / 1024).ToString("F2") + "MB" + "/" +
                                  ((Convert.ToDouble(FileLength) / 1024 / 1024).ToString("F2") + "MB"));
                    Application.DoEvents();
                }
                fileStream.Close();
                resStream.Close();

                // 远程文件长度未知时，读到结尾即下载完成
                if (count == FileLength || (FileLength < 0 && blCancelDownLoad == false))
                {
                    label2.Text = "下载完成!";
                    GC.Collect();
                    UnZip();
                }
                else
                {
                    label2.Text = "下载失败！";
                    btnClose.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the request, the file or the stream, is logged. The
                // method then closes whatever was opened and enables the close button.
                Log.BugInfo("下载失败！", ex.ToString(), "");
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (httpResp != null)
                {
                    httpResp.Close();
                }
                label2.Text = "下载失败！";
                btnClose.Enabled = true;
                btnClose.Refresh();

            }

        }

        private void Frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only raises the flag; the loop inside DownloadFile sees it on its next pass through
            // the loop.
            blCancelDownLoad = true;
        }

        private void imageButton1_Click(object sender, EventArgs e)
        {

            try
            {
                // Before closing, the saved server choice and the server history in config.xml are
                // cleared. Any error from this is ignored so that the form still closes.
                Config cfg = new Config(Application.StartupPath + "\\config.xml");

                cfg.UpdateString("SelServerIP", "value", "");

                cfg.UpdateString("HistorySelServerIP", "value", "");
            }
            catch
            {

            }
            this.Close();

        }

        /// <summary>
        /// Extracts the downloaded zip over the install folder. On completion it calls
        /// UpdateVersionClass.UpdateVersion, which decides whether the new QuasaRen.exe is
        /// launched.
        /// </summary>
        public void UnZip()
        {
            lbSchedule.Visible = false;
            progressBar1.Visible = false;
            label2.Location = new Point(27, 120);
            label2.Size = new System.Drawing.Size(387, 40);
            string ZipFileName = strFileName;
            string TargetPath = ProcessNamePath;
            string PassWord = "";
            label1.Text = "请不要结束程序, 客户端" + Program.Mixi8Version + "更新中......";
            // These entries are written only when the file is missing; an existing copy is left as
            // it is. The match is an exact, case-sensitive comparison against the entry name.
            ArrayList skipIfPresent = new ArrayList();
            skipIfPresent.Add("QuasaRen/ICSharpCode.SharpZipLib.dll");
            skipIfPresent.Add("QuasaRen/LorneRex.exe");

            ZipInputStream s = null;
            ZipEntry theEntry = null;
            string fileName;
            FileStream fileWriter = null;

            try
            {
                s = new ZipInputStream(File.OpenRead(ZipFileName));
                s.Password = PassWord;

                while ((theEntry = s.GetNextEntry()) != null)
                {

                    if (theEntry.Name != String.Empty)
                    {
                        fileName = Path.Combine(TargetPath, theEntry.Name);
                        // Entries whose full path does not fall under the install folder are
                        // skipped without being written.
                        if (!IsInsideFolder(fileName, TargetPath))
                        {
                            continue;
                        }
                        // Entry names use "/" separators, so the part before the last "/" is
                        // created as a folder before the file is opened.
                        if (fileName.LastIndexOf("/") > -1)
                        {
                            string fpath = fileName.Substring(0, fileName.LastIndexOf("/"));
                            if (!Directory.Exists(fpath))
                            {
                                Directory.CreateDirectory(fpath);
                            }
                        }
                        // A name ending in a separator is a directory entry. Only the folder is
                        // created, and no data is read for it.
                        if (fileName.EndsWith("/") || fileName.EndsWith("\\"))
                        {
                            if (!Directory.Exists(fileName))
                            {
                                Directory.CreateDirectory(fileName);
                            }
                            continue;
                        }
                        label2.Text = fileName;
                        label2.Refresh();
                        if (skipIfPresent.Contains(theEntry.Name) && File.Exists(fileName)) continue;
                        // FileMode.Create replaces an existing file. The entry data is copied in
                        // 4096-byte reads until Read returns 0.
                        FileStream streamWriter = new FileStream(fileName, FileMode.Create);
                        fileWriter = streamWriter;//in case of lack of memory
                        int size = 4096;

                        byte[] data = new byte[4096];
                        while (true)
                        {
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                fileWriter.Write(data, 0, size);
                            }
                            else
                            {
                                fileWriter.Flush();
                                fileWriter.Close();
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
                label2.Text = "客户端" + Program.Mixi8Version + "更新完成！！";
                string sInfo = "";
                // If UpdateVersion returns true but QuasaRen.exe is not found, the form stays open
                // with its final message and the close button stays disabled. On false, the
                // message it filled in is shown and closing is enabled.
                if (UpdateVersionClass.UpdateVersion(ref sInfo))
                {
                    if (File.Exists(Application.StartupPath + "\\QuasaRen.exe"))
                    {
                        System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, "QuasaRen.exe"));
                        Close();
                    }
                }
                else
                {
                    label2.Text = sInfo;
                    btnClose.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                btnClose.Enabled = true;
                label2.Text = "更新文件失败！";
                Log.BugInfo("更新文件失败!", ex.ToString(), "");
            }
            finally
            {
                // The finally block closes the last entry writer and the zip stream whether
                // extraction ended normally or by an exception.
                if (fileWriter != null)
                {
                    fileWriter.Close();
                    fileWriter = null;
                }
                if (theEntry != null)
                {
                    theEntry = null;
                }
                if (s != null)
                {
                    s.Close();
                    s = null;
                }
                GC.Collect();
                GC.Collect(1);
            }

        }

        /// <summary>
        /// Both paths are resolved to full paths, and the folder gets a trailing separator before a
        /// case-insensitive prefix test. This way, C:\App\ does not match C:\AppData\x, and entries
        /// using ".." that resolve outside the folder fail the test.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbSchedule = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(27, 146);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(387, 27);
            this.label2.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label1.Location = new System.Drawing.Point(23, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(391, 23);
            this.label1.TabIndex = 9;
            this.label1.Text = "客户端同服务器端版本不一致，客户端V2.1.0下载中……";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbSchedule
            // 
            this.lbSchedule.BackColor = System.Drawing.Color.Transparent;
            this.lbSchedule.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbSchedule.ForeColor = System.Drawing.Color.Black;
            this.lbSchedule.Location = new System.Drawing.Point(288, 113);
            this.lbSchedule.Name = "lbSchedule";
            this.lbSchedule.Size = new System.Drawing.Size(136, 23);
            this.lbSchedule.TabIndex = 8;
            this.lbSchedule.Text = "0MB/0MB";
            this.lbSchedule.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.progressBar1.Location = new System.Drawing.Point(27, 113);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(255, 23);
            this.progressBar1.TabIndex = 7;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Green;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.Enabled = false;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.Location = new System.Drawing.Point(152, 180);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(130, 35);
            this.btnClose.TabIndex = 12;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::LorneRex.Properties.Resources._1;
            this.ClientSize = new System.Drawing.Size(436, 242);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbSchedule);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "客户端自动升级";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_FormClosing);
            this.ResumeLayout(false);

        }
    }
}

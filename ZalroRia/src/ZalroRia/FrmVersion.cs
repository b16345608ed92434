/*
 * Dialog that offers a new version, shows its update notes and either downloads the package or
 * launches one already downloaded. The constructor derives the local file path from the last URL
 * segment, under a DownLoad folder, and stores it in btnUpdate.Tag.
 * btnUpdate.AccessibleDescription holds the mode: "1" to download and "2" to run. The update click
 * either hands the url, path, FileLength and version to FrmDownLoad or starts the file directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace ZalroRia
{
    public class FrmVersion : MyForm
    {
        private IContainer components = null;
        private Label label1;
        private Label label2;
        private ZalroRia.Control.RichTextBoxEx richTextBox1;
        private TextBox textBox1;
        private MyButton btnNextTimeSay;
        private MyButton btnUpdate;

        public System.Windows.Forms.Form MyParentForm = null;

        private String url = "";
        private long FileLength = 0;
        private string newVersion = "";

        public FrmVersion(string ProcessNamePath, string newVersion, string UpdateContent, string url, long FileLength)
        {
            InitializeComponent();
            Init("");

            this.newVersion = newVersion;
            this.url = url;
            this.FileLength = FileLength;

            label1.Text = "检测到新版本" + newVersion + "，是否下载升级？";
            label2.Text = newVersion + "版本升级内容：";
            richTextBox1.Text = UpdateContent;
            richTextBox1.Refresh();

            if (!Directory.Exists(ProcessNamePath + "\\DownLoad"))
            {
                Directory.CreateDirectory(ProcessNamePath + "\\DownLoad");
            }

            // For a url ending in /setup.exe with ProcessNamePath C:\App, the path becomes
            // C:\App\DownLoad\setup.exe.
            String pathFileName = ProcessNamePath + "\\DownLoad\\" + url.Substring(url.LastIndexOf("/") + 1);

            if (File.Exists(pathFileName))
            {
                FileStream writer = System.IO.File.OpenWrite(pathFileName);
                // Only a file whose length equals FileLength switches the button to run mode; a
                // shorter file keeps download mode, so FrmDownLoad can resume it.
                if (writer.Length == FileLength)
                {
                    btnUpdate.AccessibleDescription = "2";
                    btnUpdate.Text = "立即升级";
                }

                writer.Close();
            }

            btnUpdate.Tag = pathFileName;

            textBox1.Focus();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (btnUpdate.AccessibleDescription == "1")
            {
                this.Hide();
                FrmDownLoad frm = new FrmDownLoad(url, btnUpdate.Tag.ToString(), FileLength, newVersion);
                // Without a parent form, the download window is centred on the screen and kept on
                // top; with one, it is owned by that parent and centred on it.
                if (MyParentForm == null)
                {
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.TopMost = true;
                }
                else
                {
                    frm.Owner = MyParentForm;
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.TopMost = false;
                }

                frm.ShowDialog();
            }
            else
            {
                System.Diagnostics.Process.Start(btnUpdate.Tag.ToString());
            }
            // This form closes in both modes, in download mode only after the modal download
            // window has returned.
            this.Close();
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
            this.label2 = new Label();
            this.label1 = new Label();
            this.richTextBox1 = new ZalroRia.Control.RichTextBoxEx();
            this.textBox1 = new TextBox();
            this.btnNextTimeSay = new MyButton();
            this.btnUpdate = new MyButton();
            this.SuspendLayout();
            // label2
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(27, 101);
            this.label2.Name = "label2";
            this.label2.Size = new Size(137, 20);
            this.label2.TabIndex = 16;
            this.label2.Text = "2.1.0版本升级内容：";
            // label1
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(27, 66);
            this.label1.Name = "label1";
            this.label1.Size = new Size(303, 24);
            this.label1.TabIndex = 15;
            this.label1.Text = "检测到新版本2.1.0，是否下载升级？";
            // richTextBox1
            this.richTextBox1.Font = new Font("微软雅黑", 13F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.richTextBox1.ForeColor = Color.FromArgb(102, 102, 102);
            this.richTextBox1.Location = new Point(31, 126);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new Size(404, 175);
            this.richTextBox1.TabIndex = 18;
            this.richTextBox1.Text = "";
            // textBox1
            this.textBox1.Location = new Point(259, 318);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(51, 21);
            this.textBox1.TabIndex = 0;
            // btnNextTimeSay
            this.btnNextTimeSay.BackColor = Color.FromArgb(189, 189, 189);
            this.btnNextTimeSay.Cursor = Cursors.Hand;
            this.btnNextTimeSay.FlatAppearance.BorderColor = Color.FromArgb(189, 189, 189);
            this.btnNextTimeSay.FlatAppearance.BorderSize = 0;
            this.btnNextTimeSay.FlatAppearance.MouseDownBackColor = Color.FromArgb(222, 222, 222);
            this.btnNextTimeSay.FlatAppearance.MouseOverBackColor = Color.FromArgb(222, 222, 222);
            this.btnNextTimeSay.FlatStyle = FlatStyle.Flat;
            this.btnNextTimeSay.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnNextTimeSay.ForeColor = Color.White;
            this.btnNextTimeSay.Location = new Point(246, 307);
            this.btnNextTimeSay.Name = "btnNextTimeSay";
            this.btnNextTimeSay.Size = new Size(100, 44);
            this.btnNextTimeSay.TabIndex = 27;
            this.btnNextTimeSay.Text = "下次再说";
            this.btnNextTimeSay.UseVisualStyleBackColor = false;
            this.btnNextTimeSay.Click += new EventHandler(this.btnClose_Click);
            // btnUpdate
            this.btnUpdate.AccessibleDescription = "1";
            this.btnUpdate.BackColor = Color.FromArgb(101, 181, 45);
            this.btnUpdate.Cursor = Cursors.Hand;
            this.btnUpdate.FlatAppearance.BorderColor = Color.FromArgb(101, 181, 45);
            this.btnUpdate.FlatAppearance.BorderSize = 0;
            this.btnUpdate.FlatAppearance.MouseDownBackColor = Color.FromArgb(113, 204, 51);
            this.btnUpdate.FlatAppearance.MouseOverBackColor = Color.FromArgb(113, 204, 51);
            this.btnUpdate.FlatStyle = FlatStyle.Flat;
            this.btnUpdate.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnUpdate.ForeColor = Color.White;
            this.btnUpdate.Location = new Point(119, 307);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(100, 44);
            this.btnUpdate.TabIndex = 28;
            this.btnUpdate.Text = "下载升级包";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // FrmVersion
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(464, 363);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnNextTimeSay);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Name = "FrmVersion";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.SetChildIndex(this.textBox1, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.richTextBox1, 0);
            this.Controls.SetChildIndex(this.btnNextTimeSay, 0);
            this.Controls.SetChildIndex(this.btnUpdate, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * A dialog to pick a restaurant to bind from a DataTable with restId and restName columns. OK
 * hides this dialog and asks for confirmation in a FrmIsBandCloudAccount. If that returns OK, the
 * chosen restId is stored in RestId and this dialog closes with OK; otherwise it reappears. Cancel
 * closes it and leaves RestId empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Mixi8Control;
using Mixi8Common;


namespace QuasaRen
{
    public class frmSelectRest : MyForm
    {
        private System.ComponentModel.IContainer components = null;
        private LabelTx lbInfo;
        private ComboBox cbRest;
        private TextBox textBox1;
        private MyButton btnCancel;
        private MyButton btnOK;

        /// <summary>
        /// Stays "" unless the confirmation dialog returned OK.
        /// </summary>
        public string RestId = "";
        public frmSelectRest( DataTable dtResetList)
        {
            InitializeComponent();
            Init("");
            // The empty menu leaves right-click with no commands, and cbRest_KeyPress swallows
            // typing, so the choice can only come from the list.
            cbRest.ContextMenuStrip = new ContextMenuStrip();
            cbRest.DataSource = dtResetList;
            cbRest.ValueMember = "restId";
            cbRest.DisplayMember = "restName";
            // textBox1 sits off-screen at x -405 with TabIndex 0, taking focus in place of the
            // combo box.
            textBox1.Focus();
            if (cbRest.Items.Count == 1)
            {
                cbRest.Text = dtResetList.Rows[0]["restName"].ToString();
            }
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
            this.components = new System.ComponentModel.Container();
            this.cbRest = new ComboBox();
            this.lbInfo = new LabelTx(this.components);
            this.textBox1 = new TextBox();
            this.btnCancel = new MyButton();
            this.btnOK = new MyButton();
            this.SuspendLayout();
            // 
            // cbRest
            // 
            this.cbRest.BackColor = Color.White;
            this.cbRest.Font = new Font("微软雅黑", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.cbRest.FormattingEnabled = true;
            this.cbRest.Location = new Point(40, 120);
            this.cbRest.Name = "cbRest";
            this.cbRest.Size = new Size(440, 35);
            this.cbRest.TabIndex = 1;
            this.cbRest.KeyPress += new KeyPressEventHandler(this.cbRest_KeyPress);
            // 
            // lbInfo
            // 
            this.lbInfo.BackColor = Color.Transparent;
            this.lbInfo.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lbInfo.LineDistance = 5;
            this.lbInfo.Location = new Point(40, 74);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new Size(414, 29);
            this.lbInfo.TabIndex = 13;
            this.lbInfo.Text = "请选择您要绑定的餐厅";
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(-405, 174);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(100, 21);
            this.textBox1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.FromArgb(189, 189, 189);
            this.btnCancel.Cursor = Cursors.Hand;
            this.btnCancel.FlatAppearance.BorderColor = Color.FromArgb(189, 189, 189);
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(222, 222, 222);
            this.btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(222, 222, 222);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(270, 186);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 44);
            this.btnCancel.TabIndex = 10008;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = Color.FromArgb(101, 181, 45);
            this.btnOK.Cursor = Cursors.Hand;
            this.btnOK.FlatAppearance.BorderColor = Color.FromArgb(101, 181, 45);
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = Color.FromArgb(113, 204, 51);
            this.btnOK.FlatAppearance.MouseOverBackColor = Color.FromArgb(113, 204, 51);
            this.btnOK.FlatStyle = FlatStyle.Flat;
            this.btnOK.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnOK.ForeColor = Color.White;
            this.btnOK.Location = new Point(170, 186);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 44);
            this.btnOK.TabIndex = 10009;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // frmSelectRest
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(520, 260);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.cbRest);
            this.Controls.Add(this.lbInfo);
            this.MinimizeBox = false;
            this.Name = "frmSelectRest";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.SetChildIndex(this.lbInfo, 0);
            this.Controls.SetChildIndex(this.cbRest, 0);
            this.Controls.SetChildIndex(this.textBox1, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void btnOK_Click(object sender, EventArgs e)
        {
            this.Hide();
            // The confirmation is owned by the main form and is given the displayed restaurant
            // name.
            using (FrmIsBandCloudAccount frm = new FrmIsBandCloudAccount(cbRest.Text))
            if (frm.ShowDialog(Forms.Instance().MyFrmMain) == DialogResult.OK)
            {
                // SelectedValue comes from the restId column; setting DialogResult closes this
                // modal dialog.
                RestId = cbRest.SelectedValue.ToString();
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.Show();
            }

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cbRest_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
    }
}

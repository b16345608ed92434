/*
 * Main window of the point-of-sale client. The constructor stacks four feature panels at the same
 * spot, brings the saved one to the front, and starts timer2, whose first tick builds the server
 * drop-down list. The chosen address in tbIp drives tbIp_TextChanged, the central step. It queries
 * that server's restaurant info, points the QR codes at it, checks the cloud-account binding and
 * the client version, and then enables or disables every feature. The drop-down, refresh, removal
 * and close handlers all keep the comma-separated history in Forms.Instance().HistorySelServerIP
 * in step with the list. They persist that history through UpdateHistorySelServerIP.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Diagnostics;
using Mixi8Common;
using Mixi8Control;
using QuasaRen.Mixi8Main.Control;
using Mixi8Resources;
using GarbeFen;
using Newtonsoft.Json.Linq;
namespace QuasaRen
{
    /// <summary>
    /// 主页面
    /// </summary>
    public partial class FrmMain : Form
    {
        //移动窗体
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        private MyHouTai pnlhoutai;
        private MyQianTai pnlQianTai;
        private MyZhiNeng pnlZhiNeng;
        private MyDianCan pnlDianCan;
        private MyZiZhu pnlZiZhu;
        private MyCaiPu pnlCaiPu;     
        public MyCloudAccountBound pnlMyCloudAccountBound;
        /// <summary>
        /// One generator is shared for all three QR images. Both tbIp_TextChanged and ConnetFailed
        /// redraw them.
        /// </summary>
        CreateQRCode MyCreateQRCode = new CreateQRCode();
        /// <summary>
        /// Filled from GetSystemMetrics(2), the vertical scroll bar width. It is added to the list
        /// width once the list holds more than 8 rows.
        /// </summary>
        int VerticalScrollWith = 0;//滚动条的宽度
        //刷新定时器
        System.Windows.Forms.Timer Mytimer=null;
        /// <summary>
        /// Lets Mytimer_Tick do its work only once per refresh.
        /// </summary>
        bool blStart = false;
        /// <summary>
        /// Blocks another refresh click until the pending refresh timer has fired.
        /// </summary>
        bool blpb1click = false;
        /// <summary>
        /// Makes timer2 load the server list only on its first tick.
        /// </summary>
        bool bltimer2 = false;





        public FrmMain()
        {
            InitializeComponent();

            this.Icon = Program.MyIcon;

            this.Text = Mixi8Config.SofteWareName + "餐饮系统";
            this.AutoScaleMode = AutoScaleMode.None;

            CheckForIllegalCrossThreadCalls = false;
            VerticalScrollWith = GetSystemMetrics(2);//垂直滚动条宽度

            try
            {
                myMenustrip1.Visible = false;

                pnl3.BackgroundImage = ImageResources.left_nameimg;
                pnlFooter.BackgroundImage = ImageResources.left_footerbgimg;
                pictureBox1.Image = ImageResources.left_footer_flushimg;

                // The cloud-binding panel covers the whole 840 by 600 window at (0,0). Dragging
                // its myPanel3 moves the window, just as the top panel does.
                pnlMyCloudAccountBound = new MyCloudAccountBound();
                pnlMyCloudAccountBound.Name = "pnlMyCloudAccountBound";
                this.Controls.Add(pnlMyCloudAccountBound);
                pnlMyCloudAccountBound.Location = new System.Drawing.Point(0, 0);
                pnlMyCloudAccountBound.Size = new System.Drawing.Size(840, 600);
                pnlMyCloudAccountBound.myPanel3.MouseDown += new MouseEventHandler(this.FrmMain_MouseDown);



                //打开的用户控口的显示位置
                pnlQianTai = new MyQianTai();
                // All four feature panels share the location (0,161) and the size 575 by 401, so
                // only their z-order, set by BringToFront, decides which one is visible.
                pnlQianTai.Name = "pnlQianTai";
                this.Controls.Add(pnlQianTai);
                pnlQianTai.Location = new System.Drawing.Point(0, 161);
                pnlQianTai.Size = new System.Drawing.Size(575, 401);

                pnlDianCan = new MyDianCan();
                pnlDianCan.Name = "pnlDianCan";
                this.Controls.Add(pnlDianCan);
                pnlDianCan.Location = new System.Drawing.Point(0, 161);
                pnlDianCan.Size = new System.Drawing.Size(575, 401);

                pnlZiZhu = new MyZiZhu();
                pnlZiZhu.Name = "pnlZiZhu";
                this.Controls.Add(pnlZiZhu);
                pnlZiZhu.Location = new System.Drawing.Point(0, 161);
                pnlZiZhu.Size = new System.Drawing.Size(575, 401);

                pnlCaiPu = new MyCaiPu();
                pnlCaiPu.Name = "pnlCaiPu";
                this.Controls.Add(pnlCaiPu);
                pnlCaiPu.Location = new System.Drawing.Point(0, 161);
                pnlCaiPu.Size = new System.Drawing.Size(575, 401);

                //给用户控件的背景图片赋值
                pnlQianTai.BackgroundImage = ImageResources.qiantaishouyin;
                // MainPageInfo supplies each panel's text at indices 1, 3, 4 and 9. A shorter
                // array throws, and the outer catch then closes the program.
                if (Forms.Instance().MainPageInfo != null)
                {
                    pnlQianTai.lbInfo1.Text = Forms.Instance().MainPageInfo[1].Trim();
                }


                pnlQianTai.panel1.BackgroundImage = ImageResources.jianpan_bgimg;


                // Every control in the keypad must be an ImageButton with a Tag, or the cast
                // throws into the outer catch. Tags "0" to "4" choose the key images; any other
                // tag leaves the designer images.
                foreach (System.Windows.Forms.Control cls in pnlQianTai.panel1.Controls)
                {
                    ImageButton myimagebutton = (ImageButton)cls;

                    myimagebutton.BackColor = Color.Transparent;

                    switch (myimagebutton.Tag.ToString())
                    {
                        case "0":
                            myimagebutton.MouseUpImage = ImageResources.jianpan_dabg;
                            myimagebutton.MouseDownImage = ImageResources.jianpan_dabg_hover;
                            break;

                        case "1":
                            myimagebutton.MouseUpImage = ImageResources.jianpan_xiaobg;
                            myimagebutton.MouseDownImage = ImageResources.jianpan_xiaobg_hover;
                            break;

                        case "2":
                            myimagebutton.MouseUpImage = ImageResources.jianpan_shanchu_hover;
                            myimagebutton.MouseDownImage = ImageResources.jianpan_shanchu;
                            break;

                        case "3":
                            myimagebutton.MouseUpImage = ImageResources.jianpan_queding_hover;
                            myimagebutton.MouseDownImage = ImageResources.jianpan_queding;
                            break;

                        case "4":
                            myimagebutton.MouseUpImage = ImageResources.jianpan_top_hover;
                            myimagebutton.MouseDownImage = ImageResources.jianpan_top;
                            break;
                    }
                }


                pnlDianCan.BackgroundImage = ImageResources.diancanbao;
                if (Forms.Instance().MainPageInfo != null)
                {
                    pnlDianCan.lbInfo1.Text = Forms.Instance().MainPageInfo[3].Trim();
                }

                pnlZiZhu.BackgroundImage = ImageResources.zizhudiancan;
                if (Forms.Instance().MainPageInfo != null)
                {
                    pnlZiZhu.lbInfo1.Text = Forms.Instance().MainPageInfo[4].Trim();
                }

                pnlCaiPu.BackgroundImage = ImageResources.dianzicaipu;
                if (Forms.Instance().MainPageInfo != null)
                {
                    pnlCaiPu.lbInfo1.Text = Forms.Instance().MainPageInfo[9].Trim();
                }

                //顶部的控件的显示及隐藏，图片处理
                InitImageButtton(imageButton1, ImageResources.arrow1, ImageResources.arrow1, false);
                InitImageButtton(pbissue_img, ImageResources.issue_img, ImageResources.issue_img1, false);
                InitImageButtton(pbminimize_img, ImageResources.minimize_img, ImageResources.minimize_img1, false);
                InitImageButtton(pbclose_img, ImageResources.close_img, ImageResources.close_img1, false);
                InitImageButtton(pnlMyCloudAccountBound.pbminimize_img, ImageResources.minimize_img, ImageResources.minimize_img1, false);
                InitImageButtton(pnlMyCloudAccountBound.pbclose_img, ImageResources.close_img, ImageResources.close_img1, false);
                //改变对应图片
                InitImageButtton(btnqiantai, ImageResources.qiantai_img, ImageResources.qiantai_img_hover, true);
                InitImageButtton(btnhoutai, ImageResources.houtai_img, ImageResources.houtai_img_hover, true);
                InitImageButtton(btnzhineng, ImageResources.zhineng_img, ImageResources.zhineng_img_hover, true);
                InitImageButtton(btndiancan, ImageResources.diancan_img, ImageResources.diancan_img_hover, true);
                InitImageButtton(btnzizhu, ImageResources.zizhu_img, ImageResources.zizhu_img_hover, true);
                InitImageButtton(btnCaiPu, ImageResources.caipu_img, ImageResources.caipu_img_hover, true);


                // This starts as a detached button. For the saved ids "1" and "3", no panel is
                // brought forward and SetFunctionBtn highlights only this invisible button, so
                // none of the six top buttons shows as selected.
                Mixi8Control.ImageButton selbtn = new ImageButton();
                //显示对应用户控件
                switch (Forms.Instance().SelBtnID)
                {
                    case "1":   //后台管理
                        break;
                    case "2":   //前台收银
                        pnlQianTai.BringToFront();
                        selbtn = btnqiantai;
                        pnlQianTai.Focus();
                        pnlQianTai.TabIndex = 0;
                        pnlQianTai.GetFocus();
                        break;
                    case "3":   //自主点餐
                        break;
                    case "4":
                        pnlDianCan.BringToFront();
                        selbtn = btndiancan;
                        break;
                    case "5":
                        pnlZiZhu.BringToFront();
                        selbtn = btnzizhu;
                        break;
                    case "6":
                        pnlCaiPu.BringToFront();
                        selbtn = btnCaiPu;
                        break;
                    default:
                        // An unknown saved id falls back to "2" in memory only; UpdateSelBtnID is
                        // not called here.
                        Forms.Instance().SelBtnID = "2";
                        pnlQianTai.BringToFront();
                        selbtn = btnqiantai;
                        break;

                }


                SetFunctionBtn(selbtn);

                myYunFuWu1.InitData();

                panel1.BackgroundImage = ImageResources.topbgimg;

                myPanel1.TextChanged += new MyComboboxPanel.TextChangedHandler(myPanel1_TextChanged);

                panel1.MouseDown += new MouseEventHandler(this.FrmMain_MouseDown);

                // With no server version and no bound cloud account, the binding panel stays on
                // top. tbIp_TextChanged also returns early in this state.
                if (Forms.Instance().QuasaRenVersion == "" && !Forms.Instance().IsServerBandCloudAccount)
                {
                    this.ShowCloudAccountBound();
                }
                else
                {
                    pnlMyCloudAccountBound.Visible = false;
                }

                // The first server list load runs on timer2's tick, after the constructor has
                // returned, and not inline.
                this.timer2.Enabled = true;
                this.timer2.Start();
            }
            catch (Exception ex)
            {
                // Any failure while building the window shows a warning, is logged, and ends the
                // program through Program.CloseProgam.
                MessageBox.Show("操作失败!", "提示:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Log.BugInfo("开启主页面失败！", ex.ToString(), "");
                Program.CloseProgam();
            }


        }

        //初始化图片按钮
        private void InitImageButtton(ImageButton btn, Image upImage, Image downImage, bool blUpImage)
        {
            // The transparent back color lets the parent's background image show around the
            // button's own images.
            btn.BackColor = Color.Transparent;
            btn.MouseUpImage = upImage;
            btn.MouseDownImage = downImage;
        }

        //检查QuasaRen版本是否一致
        private bool CheckQuasaRen()
        {
            // All three conditions must hold before versions are compared: the server reported a
            // version, a version label is showing, and the selected server is not the local one. A
            // local server is never version-checked.
            if (Forms.Instance().QuasaRenVersion != "" && lbVersion.Text.Trim() != "" && Forms.Instance().SelIp != Forms.Instance().LocalUrl)
            {
                // The label holds SofteWareName followed by the version, so removing the name
                // leaves only the version. For example, "<name>X" becomes "X", and it is compared
                // with QuasaRenVersion.
                if (Forms.Instance().QuasaRenVersion != lbVersion.Text.Trim().Replace(Mixi8Config.SofteWareName, ""))
                {
                    // When LorneRex.exe is missing, a mismatch falls through and returns true, so
                    // the features stay enabled.
                    if (File.Exists(Application.StartupPath + "\\LorneRex.exe"))
                    {
                        if (Forms.Instance().ShowInfo2(this, "       客户端同服务器端版本不一致，\r\n       是否下载客户端" + lbVersion.Text.Trim() + " ?", true))
                        {
                            // The chosen server and the history are saved first, so the client
                            // that starts after the update can reopen the same server.
                            string strIp = tbIp.Text.Replace("(本机)", "");
                            Forms.Instance().UpdateServerIP(strIp);
                            Forms.Instance().UpdateHistorySelServerIP(Forms.Instance().HistorySelServerIP);


                            Process process = new Process();
                            process.StartInfo.UseShellExecute = true;
                            process.StartInfo.FileName = Path.Combine(Application.StartupPath, "LorneRex.exe");
                            // This is one quoted argument: the zip address …/QuasaRenVX.zip, a
                            // space, 0x03, then "VX". LorneRex's Program splits it on 0x03.
                            process.StartInfo.Arguments = "\"http://" + Forms.Instance().SelIp + Forms.Instance().PortValue + "/canyin-frontdesk/static/QuasaRenV" + lbVersion.Text.Trim().Replace(Mixi8Config.SofteWareName, "") + ".zip " +'\x03'+ "V" + lbVersion.Text.Trim().Replace(Mixi8Config.SofteWareName, "") + "\"";
                            process.Start();
                        }

                        // Returns false whether or not the user agreed to download, so the caller
                        // disables the features in both cases.
                        return false;
                    }
                }
            }

            return true;
        }

        public void EnabledMethod(bool blEnable)
        {
            // The feature panels, the cloud-service control and all six top buttons are switched
            // together; ConnetFailed and tbIp_TextChanged rely on this single switch.
            myYunFuWu1.Enabled = blEnable;
            pnlCaiPu.Enabled = blEnable;
            pnlZiZhu.Enabled = blEnable;
            pnlDianCan.Enabled = blEnable;
            pnlQianTai.Enabled = blEnable;
            btnzhineng.Enabled = blEnable;
            btnhoutai.Enabled = blEnable;
            btnCaiPu.Enabled = blEnable;
            btnzizhu.Enabled = blEnable;
            btndiancan.Enabled = blEnable;
            btnqiantai.Enabled = blEnable;
        }

        //关闭 程序
        public void pbclose_img_Click(object sender, EventArgs e)
        {
            //取历史服务器地址

            StringBuilder strHistorySelServerIP = new StringBuilder();
            // The leading comma is trimmed afterwards, so items "a(本机)" and "b" are saved as
            // "a,b,".
            strHistorySelServerIP.Append(",");

            for (int i = 0; i < myPanel1.Controls.Count; i++)
            {
                MyComboboxItem item = (MyComboboxItem)myPanel1.Controls[i];

                strHistorySelServerIP.Append(item.UserText.Replace("(本机)", "") + ",");
            }

            Forms.Instance().UpdateHistorySelServerIP(strHistorySelServerIP.ToString().TrimStart(','));

            System.GC.Collect();
            // Process.Kill ends the process at once, so no FormClosing handlers or later cleanup
            // run after the history is saved.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        //最小化 程序
        public void pbminimize_img_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        //隐藏问号菜单
        public void Hidepbissue_img()
        {
            // Restores the normal question-mark images along with hiding the menu, so the icon no
            // longer looks pressed.
            pbissue_img.MouseUpImage = ImageResources.issue_img;
            pbissue_img.MouseDownImage = ImageResources.issue_img1;
            myMenustrip1.Visible = false;
        }

        private void pbissue_img_Click(object sender, EventArgs e)
        {
            // The menu is placed at a fixed point near the top-right icons before toggling.
            // DoEvents lets it paint at once.
            myMenustrip1.Location = new Point(658, 30);
            if (myMenustrip1.Visible)
            {
                Hidepbissue_img();
            }
            else
            {
                pbissue_img.MouseUpImage = ImageResources.issue_img1;
                pbissue_img.MouseDownImage = ImageResources.issue_img1;

                myMenustrip1.Visible = true;
                myMenustrip1.BringToFront();
                Application.DoEvents();
            }
        }


        //显示云账户
        public void ShowCloudAccountBound()
        {
            pnlMyCloudAccountBound.BringToFront();
            pnlMyCloudAccountBound.Visible = true;
        }
        //隐藏云账户
        public void HideCloudAccountBound(string RestId)
        {
            // Marking the account as bound in memory lets the rerun of tbIp_TextChanged pass its
            // early return and query the server.
            Forms.Instance().IsServerBandCloudAccount = true;
            pnlMyCloudAccountBound.Visible = false;

            tbIp_TextChanged(null, null);
        }

        //设置当前功能按钮
        private void SetFunctionBtn(Mixi8Control.ImageButton selBtn)
        {
            // All six buttons are reset to their normal images with no ClickImage. Only the passed
            // button then keeps its pressed image as ClickImage, so at most one button looks
            // selected.
            btnzhineng.ClickImage = null;
            btnzhineng.MouseUpImage = ImageResources.zhineng_img;
            btnzhineng.MouseDownImage = ImageResources.zhineng_img_hover;

            btnzizhu.ClickImage = null;
            btnzizhu.MouseUpImage = ImageResources.zizhu_img;
            btnzizhu.MouseDownImage = ImageResources.zizhu_img_hover;

            btndiancan.ClickImage = null;
            btndiancan.MouseUpImage = ImageResources.diancan_img;
            btndiancan.MouseDownImage = ImageResources.diancan_img_hover;

            btnhoutai.ClickImage = null;
            btnhoutai.MouseUpImage = ImageResources.houtai_img;
            btnhoutai.MouseDownImage = ImageResources.houtai_img_hover;

            btnqiantai.ClickImage = null;
            btnqiantai.MouseUpImage = ImageResources.qiantai_img;
            btnqiantai.MouseDownImage = ImageResources.qiantai_img_hover;

            btnCaiPu.ClickImage = null;
            btnCaiPu.MouseUpImage = ImageResources.caipu_img;
            btnCaiPu.MouseDownImage = ImageResources.caipu_img_hover;

            selBtn.ClickImage = selBtn.MouseDownImage;
        }

        //顶部菜单栏点击事件
        private void btn_Click(object sender, EventArgs e)
        {
            ImageButton btn = (ImageButton)sender;

            // Tags "1" and "3" only open a web page, so they change neither the highlighted button
            // nor the saved selection.
            if (btn.Tag.ToString() != "1" && btn.Tag.ToString() != "3")
            {
                SetFunctionBtn(btn);
            }

            switch (btn.Tag.ToString())
            {
                case "1":   //后台管理
                      Forms.Instance().OpenUrl("http://www.vendor-site.example", this);
                        break;
                case "2":   //前台收银
                        pnlQianTai.BringToFront();
                        pnlQianTai.GetFocus();
                        break;
                case "3":   //自主点餐
                    Forms.Instance().OpenUrl("http://www.vendor-site.example", this);

                    break;
                case "4":   //点餐宝
                    pnlDianCan.BringToFront();
                    break;
                case "5":   //自助点餐
                    pnlZiZhu.BringToFront();
                    break;
                case "6":   //电子菜谱
                    pnlCaiPu.BringToFront();
                    break;
            }

            if (btn.Tag.ToString() != "1" && btn.Tag.ToString() != "3")
            {
                // The selection is stored in memory and persisted through UpdateSelBtnID, and the
                // constructor reopens this panel at the next start.
                Forms.Instance().SelBtnID = btn.Tag.ToString();
                Forms.Instance().UpdateSelBtnID(Forms.Instance().SelBtnID);
            }
        }

        public void tbIp_TextChanged(object sender, EventArgs e)
        {
            if (pnlDianCan == null) //  在窗体未加载的情况 下 不加载 PNL
            {
                return;
            }

            Application.DoEvents();


            // Both labels are cleared first, so every failure path below leaves them empty.
            lbInfo1.Text = "";
            lbVersion.Text = "";

            //云数据库绑定在没有服务器端的情况下弹出
            if (Forms.Instance().QuasaRenVersion == "" && !Forms.Instance().IsServerBandCloudAccount)
            {
                return;
            }

            // An empty address goes straight to the disconnected state without any request.
            if (tbIp.Text.Trim() == "")
            {
                ConnetFailed();
                return;
            }

            // The previous restaurant's id, name and info are reset before the request, so a
            // failed lookup leaves no stale restaurant selected.
            Forms.Instance().localRestId = "";
            Forms.Instance().localRestName = "";
            Forms.Instance().SelRestInfo = new RestInfo();

            // A "(本机)" suffix marks a local address. For "x(本机)", the request goes to LocalUrl,
            // while strIp keeps "x" for the QR addresses and for saving.
            Forms.Instance().SelIp = tbIp.Text.Replace("(本机)", "");
            string strIp = tbIp.Text.Replace("(本机)", "");

            if (tbIp.Text.IndexOf("(本机)") > -1)
            {
                Forms.Instance().SelIp = Forms.Instance().LocalUrl;
            }

            string url = "http://" + Forms.Instance().SelIp + Forms.Instance().getRestInfo;
            string result = "";
            bool isok = GetServiceIP.Instance().AsynchronousGetUrlInfo(url, ref result, true, 20);

            if (isok)
            {
                RestInfo restinfo = new RestInfo();
                GetJson.GetTransformData(result, ref restinfo, url);
                // Any status other than "200" is a failure, and the server's own message is shown
                // to the user.
                if (restinfo.statusCode != "200")
                {
                    ConnetFailed();
                    Forms.Instance().ShowInfo2(this, restinfo.message, false);
                }
                else
                {
                    lbInfo1.Text = restinfo.restName;
                    Forms.Instance().localRestId = restinfo.restId;
                    Forms.Instance().localRestName = restinfo.restName;
                    lbVersion.Text = Mixi8Config.SofteWareName + restinfo.currenVersion;

                    // An unbound restaurant is a failure in both branches. On a local server where
                    // IsZalroRia holds, the binding panel is shown; otherwise the user is told to
                    // bind it on the server.
                    if (restinfo.isBandCloudAccount == "0")
                    {
                        if (Forms.Instance().SelIp == Forms.Instance().LocalUrl && Forms.Instance().IsZalroRia())
                        {
                            ConnetFailed();
                            ShowCloudAccountBound();
                        }
                        else
                        {
                            ConnetFailed();
                            Forms.Instance().ShowInfo2(this, "请先打开服务器端绑定餐厅后重启收银客户端!", false);
                        }
                    }
                    else
                    {
                        Forms.Instance().SelRestInfo = restinfo;

                        pictureBox2.Image = ImageResources.left_footer_duiimg;
                        label1.Visible = false;

                        // The QR images and their Tag addresses are built from strIp and
                        // PortValue, so they point at the address shown in tbIp and not at
                        // LocalUrl.
                        pnlDianCan.pictureBox1.Image = MyCreateQRCode.OutQrInfo("http://" + strIp + Forms.Instance().PortValue + "/canyin-frontdesk/static/apk/canyin-order-lastest.apk");
                        pnlDianCan.pictureBox1.Tag = ("http://" + strIp + Forms.Instance().PortValue + "/canyin-frontdesk/static/apk/canyin-order-lastest.apk");

                        pnlZiZhu.pictureBox1.Image = MyCreateQRCode.OutQrInfo("http://" + strIp + Forms.Instance().PortValue + "/canyin-frontdesk/self/c");
                        pnlZiZhu.pictureBox1.Tag = ("http://" + strIp + Forms.Instance().PortValue + "/canyin-frontdesk/self/");

                        pnlCaiPu.pictureBox1.Image = MyCreateQRCode.OutQrInfo("http://" + strIp + Forms.Instance().PortValue + "/canyin-frontdesk/static/apk/canyin-menu-lastest.apk");
                        pnlCaiPu.pictureBox1.Tag = ("http://" + strIp + Forms.Instance().PortValue + "/canyin-frontdesk/static/apk/canyin-menu-lastest.apk");

                        // The version check runs last. Only a matching or unchecked version
                        // enables the features, connects the cloud service and saves the IP as the
                        // chosen server.
                        if (!CheckQuasaRen())
                        {
                            EnabledMethod(false);
                        }
                        else
                        {
                            EnabledMethod(true);

                            myYunFuWu1.Connect();

                            //IP记录下来
                            Forms.Instance().UpdateServerIP(strIp);
                        }
                    }
                }
            }
            else
            {
                // When the request itself fails, a local server where IsZalroRia holds gets a
                // second chance through GetRestId. Every other case becomes a plain connection
                // failure.
                if (Forms.Instance().SelIp == Forms.Instance().LocalUrl && Forms.Instance().IsZalroRia())
                {
                    string RestId = "";
                    string RestName = "";
                    string IsBandCloudAccount = "";
                    string LocalServerVersions = "";

                    bool isOk= Forms.Instance().GetRestId(ref RestId, ref RestName, ref IsBandCloudAccount, ref LocalServerVersions);

                    if (!isOk)
                    {
                        ConnetFailed();
                        Forms.Instance().ShowInfo1(this, 1);
                    }
                    else
                    {
                        // A missing restaurant id or an unbound account only shows the binding
                        // panel, without calling ConnetFailed.
                        if (RestId == "" || IsBandCloudAccount == "0")
                        {
                            this.ShowCloudAccountBound();
                        }
                        else
                        {
                            ConnetFailed();
                            Forms.Instance().ShowInfo1(this, 1);
                        }

                    }
                }
                else
                {
                    ConnetFailed();
                    Forms.Instance().ShowInfo1(this, 1);
                }

            }

        }

        private void ConnetFailed()
        {
            // The disconnected state points all three QR codes at fixed remote addresses, disables
            // the features, and shows the error label and icon.
            myYunFuWu1.Disconnect();

            pnlDianCan.pictureBox1.Image = MyCreateQRCode.OutQrInfo("http://www.vendor-app.example:8888/canyin-frontdesk/static/apk/canyin-order-lastest.apk");
            pnlDianCan.pictureBox1.Tag = ("http://www.vendor-app.example:8888/canyin-frontdesk/static/apk/canyin-order-lastest.apk");

            pnlCaiPu.pictureBox1.Image = MyCreateQRCode.OutQrInfo("http://www.vendor-app.example:8888/canyin-frontdesk/static/apk/canyin-menu-lastest.apk");
            pnlCaiPu.pictureBox1.Tag = ("http://www.vendor-app.example:8888/canyin-frontdesk/static/apk/canyin-menu-lastest.apk");

            pnlZiZhu.pictureBox1.Image = MyCreateQRCode.OutQrInfo("http://www.vendor-app.example:8888/canyin-frontdesk/self/c");
            pnlZiZhu.pictureBox1.Tag = ("http://www.vendor-app.example:8888/canyin-frontdesk/self/");

            EnabledMethod(false);

            label1.Visible = true;
            pictureBox2.Image = ImageResources.left_footer_cuoimg;
        }

        //刷新定时器时间发生事件
        private void Mytimer_Tick(object sender, EventArgs e)
        {
            // This runs once per refresh: it rebuilds the list, restores the refresh icon, then
            // stops and disposes this timer and re-allows refresh clicks.
            if (blStart == false)
            {
                blStart = true;
                LoadServerList("");
                pictureBox1.Image = ImageResources.left_footer_flushimg;
                pictureBox1.Refresh();
                Mytimer.Stop();
                Mytimer.Dispose();
                blpb1click = false;
            }
        }

        //刷新
        private void pictureBox1_Click_1(object sender, EventArgs e)
        {
            // Further clicks are ignored while a refresh is pending.
            if (blpb1click)
            {
                return;
            }

            this.myPanel1.Visible = false;
            this.imageButton1.MouseUpImage = ImageResources.arrow1;
            this.imageButton1.MouseDownImage = ImageResources.arrow1;

            blpb1click = true;

            pictureBox1.Image = ImageResources.left_footer_flushimg1;
            pictureBox1.Refresh();

            // The server scan is started here. The list is rebuilt 5 seconds later, when
            // Mytimer_Tick calls LoadServerList and reads hsAllServiceIp.
            GetServiceIP.Instance().GetAllServiceIP();


            // Each refresh creates a new timer, which Mytimer_Tick disposes once it has fired.
            this.Mytimer = new System.Windows.Forms.Timer();
            Mytimer.Interval = 5 * 1000;    //5秒
            Mytimer.Tick += new EventHandler(Mytimer_Tick);    //时间到后触发的事件
            blStart = false;
            Mytimer.Start();
        }

        public void LoadServerList(string settingIP)
        {
            // Tag "0" during Clear makes myPanel1_ControlRemoved ignore these removals, so
            // clearing does not rewrite the history or reset tbIp. Tag "1" turns that handling
            // back on.
            myPanel1.Tag = "0";

            myPanel1.Controls.Clear();

            myPanel1.Tag = "1";

            if (Forms.Instance().QuasaRenVersion == "" && !Forms.Instance().IsServerBandCloudAccount)
            {
                // In this state, only the first local address is listed, with the "(本机)" suffix,
                // and alLocalIp must hold at least one entry. tbIp_TextChanged is not called
                // explicitly in this branch.
                myPanel1.Height = 25;

                MyComboboxItem item = new MyComboboxItem(GetServiceIP.Instance().alLocalIp[0].ToString() + "(本机)", 1);
                item.Location = new System.Drawing.Point(0, 0);
                myPanel1.Controls.Add(item);

                tbIp.Text = ((MyComboboxItem)myPanel1.Controls[0]).UserText;
            }
            else
            {
                Hashtable hsAllServiceIp = new Hashtable();
                // With a non-empty settingIP, the discovered servers are left out, so only the
                // saved server and the history are listed.
                if (settingIP == "")
                {
                    hsAllServiceIp = GetServiceIP.Instance().hsAllServiceIp;
                }

                ArrayList al = new ArrayList();
                // Local addresses always carry "(本机)" and are inserted at the front; other
                // addresses are appended. With no saved server, the first local address is added
                // when it was discovered or when nothing was discovered.
                if (Forms.Instance().SelServerIP == "")
                {
                    if (GetServiceIP.Instance().alLocalIp.Count > 0)
                    {
                        if (hsAllServiceIp.Contains(GetServiceIP.Instance().alLocalIp[0].ToString()))
                        {
                            al.Insert(0, GetServiceIP.Instance().alLocalIp[0].ToString() + "(本机)");
                        }

                        //如果没从服务器上抓到ip时每次都把本机加进去
                        if (hsAllServiceIp.Count == 0)
                        {
                            al.Insert(0, GetServiceIP.Instance().alLocalIp[0].ToString() + "(本机)");
                        }
                    }
                }
                else
                {
                    if (GetServiceIP.Instance().alLocalIp.Contains(Forms.Instance().SelServerIP))
                    {
                        al.Insert(0, Forms.Instance().SelServerIP + "(本机)");
                    }
                    else
                    {
                        al.Add(Forms.Instance().SelServerIP);
                    }
                }

                foreach (DictionaryEntry de in hsAllServiceIp)
                {
                    // The plain key is checked first, then the suffixed form, so a local server
                    // already listed as "x(本机)" is not added again.
                    if (!al.Contains(de.Key))
                    {
                        if (GetServiceIP.Instance().alLocalIp.Contains(de.Key))
                        {
                            if (!al.Contains(de.Key + "(本机)"))
                            {
                                al.Insert(0, de.Key + "(本机)");
                            }
                        }
                        else
                        {
                            al.Add(de.Key);
                        }
                    }
                }

                //从历史记录取ip
                string[] ipstring = Forms.Instance().HistorySelServerIP.TrimStart(',').TrimEnd(',').Replace("(本机)","").Split(',');
                foreach (string ip in ipstring)
                {
                    if (ip.Trim() == "")
                        continue;

                    if (!al.Contains(ip.Trim()))
                    {
                        if(GetServiceIP.Instance().alLocalIp.Contains(ip.Trim()))
                        {
                            if (!al.Contains(ip.Trim() + "(本机)"))
                            {
                                al.Insert(0, ip.Trim() + "(本机)");
                            }
                        }
                        else
                        {
                            al.Add(ip.Trim());
                        }
                    }
                }

                int selIndex = -1;
                string serverIp = "";
                for (int i = 0; i < al.Count; i++)
                {
                    // The index chosen is the last local entry that was also discovered. A later
                    // entry matching settingIP overrides it.
                    serverIp = al[i].ToString().Replace("(本机)", "");

                    if (al[i].ToString().IndexOf("(本机)") > -1)
                    {
                        if (hsAllServiceIp.Contains(al[i].ToString().Replace("(本机)", "")))
                        {
                            selIndex = i;
                        }
                    }

                    // Any listed address not found in the history as ",ip," is appended, followed
                    // by a comma.
                    if (Forms.Instance().HistorySelServerIP.IndexOf(","+serverIp+",") == -1)
                    {
                        Forms.Instance().HistorySelServerIP = Forms.Instance().HistorySelServerIP + serverIp + ",";
                    }
                    

                    MyComboboxItem item = new MyComboboxItem(al[i].ToString(), i + 1);
                    // Each row is 25 pixels high, and items are numbered from 1 in list order.
                    item.Location = new System.Drawing.Point(0, i * 25);
                    myPanel1.Controls.Add(item);

                    if (settingIP != "" && settingIP == serverIp)
                    {
                        selIndex = i;
                    }
                }

                myPanel1.VerticalScroll.Value = 0;
                myPanel1.VerticalScroll.Minimum = 25;
                myPanel1.VerticalScroll.Maximum = 25;

                // More than 8 rows widen the list by the scroll bar width. The height is set to
                // 200, the height of 8 rows, only when it is 0. Up to 8 rows set the height
                // exactly; for example, 3 rows give 75.
                if (myPanel1.Controls.Count > 8)
                {
                    myPanel1.Width = 180 + VerticalScrollWith;
                    if (myPanel1.Height == 0)
                    {
                        myPanel1.Height = 200;
                    }
                }
                else if (myPanel1.Controls.Count <= 8)
                {
                    myPanel1.Height = myPanel1.Controls.Count * 25;
                }

                if (selIndex > -1 && myPanel1.Controls.Count > 0)
                {
                    tbIp.Text = ((MyComboboxItem)myPanel1.Controls[selIndex]).UserText;
                }
                else
                {
                    if (selIndex == -1 && myPanel1.Controls.Count > 0)
                    {
                        // With nothing selected, the first row becomes the current server.
                        tbIp.Text = ((MyComboboxItem)myPanel1.Controls[0]).UserText;
                    }
                }

                // The history is then rewritten from exactly the rows now listed, in the same
                // "a,b," form as the close handler.
                StringBuilder strHistorySelServerIP = new StringBuilder();
                strHistorySelServerIP.Append(",");

                for (int i = 0; i < myPanel1.Controls.Count; i++)
                {
                    MyComboboxItem item = (MyComboboxItem)myPanel1.Controls[i];

                    strHistorySelServerIP.Append(item.UserText.Replace("(本机)", "") + ",");
                }

                Forms.Instance().UpdateHistorySelServerIP(strHistorySelServerIP.ToString().TrimStart(','));

                // The chosen address is queried right away.
                tbIp_TextChanged(null, null);
            }
        }
        private void timer2_Tick(object sender, EventArgs e)
        {
            // Only the first tick loads the list; the timer is then stopped.
            if (bltimer2)
            {
                return;
            }
            else
            {
                
                bltimer2 = true;
                LoadServerList("");
                timer2.Stop();
               
            }


        }

        private void imageButton1_Click(object sender, EventArgs e)
        {
            // The list is placed so that its bottom edge sits at y=568. For example, a height of
            // 75 puts its top at 493.
            myPanel1.Location = new System.Drawing.Point(imageButton1.Location.X, 568 - myPanel1.Height);

            if (this.myPanel1.Visible)
            {
                this.myPanel1.Visible = false;
                this.imageButton1.MouseUpImage = ImageResources.arrow1;
                this.imageButton1.MouseDownImage = ImageResources.arrow1;
            }
            else
            {
                myPanel1.VerticalScroll.Value = 0;

                myPanel1.Focus();
                this.myPanel1.Visible = true;
                this.imageButton1.MouseUpImage = ImageResources.arrow2;
                this.imageButton1.MouseDownImage = ImageResources.arrow2;

                myPanel1.BringToFront();

                myPanel1.Refresh();
            }

            Application.DoEvents();
        }


        private void myPanel1_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Removals made while LoadServerList clears the list are ignored here.
            if (myPanel1.Tag.ToString() == "0")
            {
                return;
            }

            myPanel1.VerticalScroll.Value = 0;

            //重新设置当前MYPanel1的IP
            for (int i = 0; i < myPanel1.Controls.Count; i++)
            {
                MyComboboxItem item= (MyComboboxItem)myPanel1.Controls[i];
                item.Location = new System.Drawing.Point(0, i * 25);
                item.Size = new Size(180, 25);
                item.ControlIndex = i +1;
            }

            if (myPanel1.Controls.Count > 8)
            {
                myPanel1.Width = 180+ VerticalScrollWith;
                if (myPanel1.Height == 0)
                {
                    myPanel1.Height = 200;
                }
            }
            else if (myPanel1.Controls.Count <= 8)
            {
                    myPanel1.Height = myPanel1.Controls.Count * 25;
                    myPanel1.Width = 180;
            }

            // The list is re-anchored with its bottom edge at y=573, and it is hidden once it is
            // empty.
            myPanel1.Location = new System.Drawing.Point(imageButton1.Location.X, 573 - myPanel1.Height);

            if (myPanel1.Height == 0)
            {
                this.myPanel1.Visible = false;
                this.imageButton1.MouseUpImage = ImageResources.arrow1;
                this.imageButton1.MouseDownImage = ImageResources.arrow1;
            }


            MyComboboxItem removedItem = (MyComboboxItem)e.Control;

            if (removedItem.UserText != null)
            {
                // The removed address is cut out of the history. For example, removing "b" from
                // "a,b,c," gives ",a,b,c,", then ",a,c,", and finally "a,c,".
                Forms.Instance().HistorySelServerIP = ("," + Forms.Instance().HistorySelServerIP).Replace("," + removedItem.UserText.Replace("(本机)", "") + ",", ",").TrimStart(',').Replace(",,", ",");
                Forms.Instance().UpdateHistorySelServerIP(Forms.Instance().HistorySelServerIP);
            }




            // If the removed row was the current server, tbIp is cleared and the lookup rerun,
            // which takes the empty-address failure path.
            if (removedItem.UserText == tbIp.Text)
            {
                tbIp.Text = "";
                tbIp_TextChanged(null, null);
            }

        }


        private void myPanel1_TextChanged(object sender, EventArgs e)
        {
            // Choosing a row copies its text into tbIp, closes the list, and queries that server.
            tbIp.Text = myPanel1.Text;
            myPanel1.Visible = false;
            this.imageButton1.MouseUpImage = ImageResources.arrow1;
            this.imageButton1.MouseDownImage = ImageResources.arrow1;

            tbIp_TextChanged(null, null);
        }


        public void FrmMain_MouseDown(object sender, MouseEventArgs e)
        {
            // The same drag technique as in the updater: releasing the capture and sending SC_MOVE
            // + HTCAPTION moves the borderless window.
            ReleaseCapture();
            SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }

        [DllImport("User32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);

        private void 设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The main window is hidden while FrmSetServerIP runs modally over the overlay form
            // returned by Displaydiv. The overlay is closed after the dialog is disposed.
            this.Visible = false;
            Form hei = Forms.Instance().Displaydiv(this);
            FrmSetServerIP mynet = new FrmSetServerIP();
            mynet.ShowDialog(this);
            mynet.Dispose();
            Forms.Instance().CloseDiv(hei);
        }

    }

}

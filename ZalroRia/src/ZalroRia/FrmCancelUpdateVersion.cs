namespace ZalroRia
{
    /// <summary>
    /// 取消自动检测新版本的确认框：确定返回 Yes，取消返回 No
    /// </summary>
    public class FrmCancelUpdateVersion : FrmMsgYesOrNo
    {
        public FrmCancelUpdateVersion()
            : base("取消后将不再自动检测新版本，\r\n确定要取消吗？")
        {
        }
    }
}

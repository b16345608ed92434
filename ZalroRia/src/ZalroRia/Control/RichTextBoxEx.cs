using System.Windows.Forms;

namespace ZalroRia.Control
{
    /// <summary>
    /// 升级内容显示框
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
    }
}

// Stand-in for the server installer that the update service offers (verUrl): there is no Windows
// server to install here, so it only says which file was started and ends.
using System.Windows.Forms;

class Setup
{
    static void Main()
    {
        MessageBox.Show("服务器端安装程序：此处无可安装的内容。", System.AppDomain.CurrentDomain.FriendlyName);
    }
}

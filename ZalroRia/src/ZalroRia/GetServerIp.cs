using System;
using System.Net;
using System.Text;

namespace ZalroRia
{
    public class GetServerIp
    {
        public static String GetLocalAllIpInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("服务器IP地址：" + "   ");
            string strHostName = System.Net.Dns.GetHostName();
            IPHostEntry ipHostEntry = System.Net.Dns.GetHostByName(strHostName);
            for (int iCounter = 0; iCounter < ipHostEntry.AddressList.Length; iCounter++)
            {
                if (ipHostEntry.AddressList[iCounter].ToString() == "0.0.0.0")
                {
                    continue;
                }
                else
                    sb.Append(ipHostEntry.AddressList[iCounter].ToString() + "      ");
            }
            // A string equal to the bare prefix means no address was appended; the final Trim
            // removes the spaces left after the last address.
            if (sb.ToString() == "服务器IP地址：   ")
            {
                sb.Append("127.0.0.1");
            }
            return sb.ToString().Trim();
        }
    }
}

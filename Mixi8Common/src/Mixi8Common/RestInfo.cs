/*
 * Plain public-field containers for server JSON replies. One holds restaurant details with a
 * status code and message, and one holds update details with the new version number in message. A
 * third holds fixed name and version strings. Every field is text except the long size.
 */
namespace Mixi8Common
{
    /// <summary>
    /// 餐厅信息（服务器返回的 json）
    /// </summary>
    public class RestInfo
    {
        public string statusCode;
        public string message;
        public string value;
        public string restId;
        public string restName;
        public string isBandCloudAccount;
        public string synDatabaseStatus;
        public string currenVersion;
    }

    /// <summary>
    /// 新版本信息：message 为新版本号
    /// </summary>
    public class VersionInfo
    {
        public string statusCode;
        public string message;
        public string notes;
        public string verUrl;
        public long verSize;
    }

    public class Mixi8Config
    {
        public static string SofteWareName = "sytaza";
        public static string VersionNum = "3.0.0";
    }
}

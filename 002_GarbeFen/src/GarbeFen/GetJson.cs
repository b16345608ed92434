using System;
using Mixi8Common;
using Newtonsoft.Json;

namespace GarbeFen
{
    public class GetJson
    {
        public static void GetTransformData(string jsonText, ref RestInfo myRestInfo)
        {
            try
            {
                //一级Json解析     
                var oJson = (JavaScriptObject) JavaScriptConvert.DeserializeObject(jsonText);

                if (ReferenceEquals(oJson, null))
                {
                    myRestInfo.statusCode = "0";
                    myRestInfo.message = "";
                    return;
                }

                myRestInfo.statusCode = oJson["statusCode"].ToString();
                myRestInfo.message = oJson["message"].ToString();

                if (oJson.ContainsKey("value"))
                {
                    myRestInfo.value = oJson["value"] == null ? "" : oJson["value"].ToString();
                }
                //二级Json解析
                if (myRestInfo.statusCode == "200" && oJson.ContainsKey("dataMap"))
                {
                    var dataMap = (JavaScriptObject) oJson["dataMap"];

                    if (dataMap.ContainsKey("restId"))
                    {
                        myRestInfo.restId = dataMap["restId"] == null ? "" : dataMap["restId"].ToString();
                    }
                    if (dataMap.ContainsKey("isBandCloudAccount"))
                    {
                        myRestInfo.isBandCloudAccount = dataMap["isBandCloudAccount"] == null
                            ? "0"
                            : dataMap["isBandCloudAccount"].ToString();
                    }
                    if (dataMap.ContainsKey("synDatabaseStatus"))
                    {
                        myRestInfo.synDatabaseStatus = dataMap["synDatabaseStatus"] == null
                            ? "0"
                            : dataMap["synDatabaseStatus"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                myRestInfo.statusCode = "0";
                myRestInfo.message = e.Message;
                Log.BugInfo("解析收到的json失败", e.ToString(), "");
            }
        }
    }
}

/*
 * Turns JSON replies into model objects using the JavaScriptConvert and JavaScriptObject API. The
 * RestInfo overload reads statusCode, message and value, then reads fixed dataMap keys only when
 * the status is "200". The generic overload copies any top-level or dataMap entry whose key
 * matches a public field name, converting from the entry's string form. GetAllRest and
 * GetNewVersion are built on the generic overload, and parse failures are logged through
 * Log.BugInfo.
 */
using System;
using System.Data;
using System.Reflection;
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

                // A null parse result sets status "0" and an empty message. All other fields keep
                // their previous values.
                if (ReferenceEquals(oJson, null))
                {
                    myRestInfo.statusCode = "0";
                    myRestInfo.message = "";
                    return;
                }

                // These two keys are required: a missing or null entry throws, and the catch block
                // handles it.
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

                    if (dataMap.ContainsKey("restName"))
                    {
                        myRestInfo.restName = dataMap["restName"] == null ? "" : dataMap["restName"].ToString();
                    }
                    if (dataMap.ContainsKey("currenVersion"))
                    {
                        myRestInfo.currenVersion = dataMap["currenVersion"] == null ? "" : dataMap["currenVersion"].ToString();
                    }
                    if (dataMap.ContainsKey("restId"))
                    {
                        myRestInfo.restId = dataMap["restId"] == null ? "" : dataMap["restId"].ToString();
                    }
                    if (dataMap.ContainsKey("isBandCloudAccount"))
                    {
                        // Missing-value defaults differ: these flags fall back to "0", while the
                        // text fields above fall back to "".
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
                // Fields assigned before the exception stay set. Status "0" is what marks the
                // failure.
                myRestInfo.statusCode = "0";
                myRestInfo.message = e.Message;
                Log.BugInfo("解析收到的json失败", e.ToString(), "");
            }
        }
    
        /// <summary>
        /// 把 json 的一级字段和 dataMap 中的字段按名称填入 model；解析失败时 model 不变
        /// </summary>
        public static void GetTransformData<T>(string jsonText, ref T model, string url) where T : class
        {
            try
            {
                var oJson = (JavaScriptObject) JavaScriptConvert.DeserializeObject(jsonText);
                SetFields(model, oJson);
                // dataMap is applied second, so a key present at both levels ends with the dataMap
                // value.
                if (oJson.ContainsKey("dataMap") && oJson["dataMap"] is JavaScriptObject)
                {
                    SetFields(model, (JavaScriptObject) oJson["dataMap"]);
                }
            }
            catch (Exception e)
            {
                Log.BugInfo("解析收到的json失败：" + url, e.ToString(), "");
            }
        }

        private static void SetFields(object model, JavaScriptObject json)
        {
            // Only public fields are matched by exact name; properties are never set.
            foreach (FieldInfo field in model.GetType().GetFields())
            {
                if (json.ContainsKey(field.Name) && json[field.Name] != null)
                {
                    // Each value passes through its string form, so JSON 1 becomes "1" and then
                    // int 1 for an int field. A non-numeric text for an int field throws
                    // FormatException, which ends the loop and leaves earlier fields already
                    // assigned.
                    field.SetValue(model, Convert.ChangeType(json[field.Name].ToString(), field.FieldType));
                }
            }
        }

        /// <summary>
        /// 云账号下的餐厅列表：dataMap.restList 填入 restId、restName 两列
        /// </summary>
        public static void GetAllRest(string jsonText, ref RestInfo myRestInfo, ref DataTable dtRest, string url)
        {
            // Columns are added on every call, so passing a table that already has them throws
            // DuplicateNameException.
            dtRest.Columns.Add("restId");
            dtRest.Columns.Add("restName");
            // The three-argument call uses the generic overload, which fills RestInfo by field
            // name.
            GetTransformData(jsonText, ref myRestInfo, url);
            if (myRestInfo.statusCode != "200")
            {
                return;
            }
            // Parses the text again because restList is an array that the field mapping cannot
            // hold.
            var dataMap = (JavaScriptObject) ((JavaScriptObject) JavaScriptConvert.DeserializeObject(jsonText))["dataMap"];
            foreach (JavaScriptObject rest in (JavaScriptArray) dataMap["restList"])
            {
                // One row per entry: {"restId":5,"restName":"A"} becomes the row ("5","A").
                dtRest.Rows.Add(rest["restId"].ToString(), rest["restName"].ToString());
            }
        }

        public static void GetNewVersion(string jsonText, ref VersionInfo myVersionInfo)
        {
            // The empty URL only affects the log text on failure.
            GetTransformData(jsonText, ref myVersionInfo, "");
        }
    }
}

/*
 * Keeps an XML document in memory, either loaded from the path or started as an empty config root.
 * Reads and writes attribute values on the root's child element named by section. Every write
 * saves the whole document back to the path.
 */
using System.IO;
using System.Xml;

/// <summary>
/// config.xml 读写：每个配置节一个元素，值放在属性中，如 &lt;config&gt;&lt;Port value=":8668" /&gt;&lt;/config&gt;
/// </summary>
public class Config
{
    private string path;
    private XmlDocument doc = new XmlDocument();

    public Config(string path)
    {
        this.path = path;
        if (File.Exists(path))
            doc.Load(path);
        else
            doc.AppendChild(doc.CreateElement("config"));
    }

    public string ReadString(string section, string key)
    {
        // Finds the first child element with that name. A missing section reads as an empty
        // string, and GetAttribute also returns empty for a missing key.
        XmlElement node = doc.DocumentElement[section];
        if (node == null)
            return "";
        return node.GetAttribute(key);
    }

    public void UpdateString(string section, string key, string value)
    {
        XmlElement node = doc.DocumentElement[section];
        if (node == null)
            node = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement(section));
        node.SetAttribute(key, value);
        doc.Save(path);
    }
}

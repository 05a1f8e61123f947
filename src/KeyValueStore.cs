/*
 * Keeps string key/value pairs in a dictionary and persists them as an XML file whose folder comes
 * from Application.dataPath with "/Assets" removed. Construction loads the file, Set and Get
 * change or read the dictionary, and Save rewrites the file from the dictionary, so changes are
 * lost unless Save runs.
 */
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.IO;
using UnityEngine;
using System;

public class KeyValueStore
{
    #region Variable Definitions

    private readonly string fileName = "Users.xml";
    public Dictionary<string, string> Entries = new Dictionary<string, string>();

    #endregion
    public KeyValueStore()
    {
        Load();
    }
    #region Functions
    public void Load()
    {
        // Clearing first means a reload drops entries absent from the file, and a missing file
        // leaves the store empty.
        Entries.Clear();
        // For example, "C:/Game/Assets" gives "C:/Game/Users.xml"; Save builds the same path.
        var filePath = string.Format("{0}/{1}", UnityEngine.Application.dataPath.Replace("/Assets", string.Empty).Trim(), fileName);
        if (!System.IO.File.Exists(filePath))
        {
            return;
        }
        XmlDocument document = new XmlDocument();
        // A null resolver stops external DTDs and entities from being fetched during Load.
        document.XmlResolver = null;
        document.Load(filePath);
        XmlNode root = document.DocumentElement;
        XmlNodeList children = root.ChildNodes;
        for (int index = 0; index < children.Count; index++)
        {
            XmlNode child = children.Item(index);
            // Every root child needs Key and Value elements; going through Set means a repeated
            // key keeps the last value read.
            Set(child["Key"].InnerText, child["Value"].InnerText);
        }

    }

    public void Save()
    {
        XmlDocument document = new XmlDocument();
        document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", "yes"));
        XmlNode root = document.CreateNode(XmlNodeType.Element, "root", string.Empty);
        document.AppendChild(root);
        var enumerator = Entries.GetEnumerator();
        while (enumerator.MoveNext())
        {
            XmlNode dataNode = document.CreateNode(XmlNodeType.Element, "Data", string.Empty);
            root.AppendChild(dataNode);

            XmlNode keyNode = document.CreateNode(XmlNodeType.Element, "Key", string.Empty);
            keyNode.InnerText = enumerator.Current.Key;
            dataNode.AppendChild(keyNode);

            XmlNode valueNode = document.CreateNode(XmlNodeType.Element, "Value", string.Empty);
            valueNode.InnerText = enumerator.Current.Value;
            dataNode.AppendChild(valueNode);
        }

        // The file is overwritten whole, so only entries now in the dictionary are kept.
        document.Save(string.Format("{0}/{1}", UnityEngine.Application.dataPath.Replace("/Assets", string.Empty).Trim(), fileName));
    }
    public void Set(string key, string value)
    {
        if (Entries.ContainsKey(key))
        {
            Entries[key] = value;
        }
        else
        {
            Entries.Add(key, value);
        }
    }
    public string Get(string key)
    {
        if (Entries.ContainsKey(key))
        {
            return Entries[key];
        }
        // A missing key yields an empty string rather than an exception, which cannot be told
        // apart from a stored empty value.
        return string.Empty;
    }
    public string[] GetKeys()
    {
        return Entries.Keys.ToArray();
    }
    #endregion
}

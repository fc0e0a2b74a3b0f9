using UnityEngine;
using System;
using System.Xml.Serialization;

using System.Collections.Generic;

public enum XMLFile
{
    iospluginmanager
}

/// <summary>
/// Gets the parsed parameters, the same map type that RemoteParameters uses.
/// </summary>
public delegate void XmlLoadDelegate(Dictionary<string, PMXmlValue> xmlParams);
public delegate void XmlLoadFailDelegate(String xmlPath);

/// <summary>
/// Reads a parameters file shipped with the game (Resources): each element under the root is one
/// parameter, its name the key, its text the value, an optional "type" attribute its kind. A missing
/// or broken file calls the fail delegate.
/// </summary>
public static class XmlLoadSystem
{
    public static void Load(XMLFile file, XmlLoadDelegate loaded, XmlLoadFailDelegate failed)
    {
        TextAsset asset = Resources.Load(file.ToString()) as TextAsset;
        Parse(asset != null ? asset.text : null, file.ToString(), loaded, failed);
    }

    public static void Parse(string text, string xmlPath, XmlLoadDelegate loaded, XmlLoadFailDelegate failed)
    {
        Dictionary<string, PMXmlValue> xmlParams = new Dictionary<string, PMXmlValue>();
        try
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.LoadXml(text);
            foreach (System.Xml.XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node.NodeType == System.Xml.XmlNodeType.Element)
                {
                    System.Xml.XmlAttribute type = node.Attributes["type"];
                    xmlParams[node.Name] = new PMXmlValue(type == null ? PMXmlValueType.standard : (PMXmlValueType)Enum.Parse(typeof(PMXmlValueType), type.Value), node.InnerText.Trim());
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("XmlLoadSystem: " + xmlPath + ": " + e.Message);
            failed(xmlPath);
            return;
        }
        loaded(xmlParams);
    }
}

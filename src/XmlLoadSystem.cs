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

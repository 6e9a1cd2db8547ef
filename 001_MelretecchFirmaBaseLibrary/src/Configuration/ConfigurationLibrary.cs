/*
 * Extension methods that read a typed value from a child of an XML node. Each looks the key up as
 * an XPath relative to the node and throws InvalidXmlConfig when nothing matches. It then converts
 * the node's InnerText with Convert, so malformed or out-of-range text surfaces as FormatException
 * or OverflowException.
 */
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using System;
using System.Xml;

namespace Melretec.ch.Firma.BaseLibrary.Configuration;

public static class ConfigurationLibrary
{
    public static int GetSingleIntValue(this XmlNode xmlNode, string keyName)
    {
        var node = GetSingleNodeValue(xmlNode, keyName);
        return Convert.ToInt32(node.InnerText);
    }

    public static bool GetSingleBoolValue(this XmlNode xmlNode, string keyName)
    {
        var node = GetSingleNodeValue(xmlNode, keyName);
        return Convert.ToBoolean(node.InnerText);
    }

    public static string GetSingleStringValue(this XmlNode xmlNode, string keyName)
    {
        var node = GetSingleNodeValue(xmlNode, keyName);
        return node.InnerText;
    }

    public static uint GetSingleUintValue(this XmlNode xmlNode, string keyName)
    {
        var node = GetSingleNodeValue(xmlNode, keyName);
        return Convert.ToUInt32(node.InnerText);
    }

    public static long GetSingleLongValue(this XmlNode xmlNode, string keyName)
    {
        var node = GetSingleNodeValue(xmlNode, keyName);
        return Convert.ToInt64(node.InnerText);
    }

    public static ulong GetSingleUlongValue(this XmlNode xmlNode, string keyName)
    {
        var node = GetSingleNodeValue(xmlNode, keyName);
        return Convert.ToUInt64(node.InnerText);
    }

    /// <summary>
    /// The text must follow the "YYYY-MM-DD HH:MM:SS" layout parsed by DateLibrary, and the result
    /// is marked as UTC.
    /// </summary>
    public static DateTime GetSingleUtcDateTimeValue(this XmlNode xmlNode, string keyName)
    {
        return DateLibrary.IsoYYYYMMDDHHMMSSToDateTime(GetSingleStringValue(xmlNode, keyName));
    }

    public static decimal GetSingleDecimalValue(this XmlNode xmlNode, string keyName)
    {
        var node = GetSingleNodeValue(xmlNode, keyName);
        return Convert.ToDecimal(node.InnerText);
    }

    public static double GetSingleDoubleValue(this XmlNode xmlNode, string keyName)
    {
        var node = GetSingleNodeValue(xmlNode, keyName);
        return Convert.ToDouble(node.InnerText);
    }

    /// <summary>
    /// SelectSingleNode returns the first match, so with duplicate keys the first one wins.
    /// </summary>
    private static XmlNode GetSingleNodeValue(this XmlNode xmlNode, string keyName)
    {
        return xmlNode.SelectSingleNode(keyName) ?? throw new InvalidXmlConfig("Value for key \"" + keyName + "\" not found");
    }
}

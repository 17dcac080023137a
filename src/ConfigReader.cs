using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// A loaded XML configuration file.
/// </summary>
sealed class ConfigReader
{
    ConfigReader(string path, XDocument document)
    {
        m_Directory = Path.GetDirectoryName(Path.GetFullPath(path));
        m_Document = document;
    }

    readonly string m_Directory;
    readonly XDocument m_Document;

    public static ConfigReader Load(string path) => new ConfigReader(path, XDocument.Load(path));

    /// <summary>
    /// The root's child elements with the given local name.
    /// </summary>
    public IEnumerable<XElement> SelectElements(string name, ElementSearchOption option) =>
        m_Document.Root?.Elements().Where(e => e.Name.LocalName == name) ?? Enumerable.Empty<XElement>();

    /// <summary>
    /// The path that the element's text names, relative to the file's folder.
    /// </summary>
    public string GetElementPath(XElement element) => Path.GetFullPath(Path.Combine(m_Directory, element.Value.Trim()));
}

/*
 * Wraps an XmlReader with whitespace handling and a queue of pending nodes, configured from the
 * reader settings.
 */
using System.Collections.Generic;
using System.Xaml;
using System.Xml;

internal sealed class XmlReaderAdapter
{
	XmlReader reader;
	IXmlLineInfo lineInfo;
	WhitespaceHandler whitespace;
	ReaderContext context;
	XmlNodeSource nodeSource;
	List<NamespaceScope> scopes;
	int position;
	ReaderNode current;
	Queue<ReaderNode> pending;
	XamlXmlReaderSettings settings;
	NamespaceScope scope;
	bool finished;
	
	internal XmlReaderAdapter(ReaderContext context, XmlReader reader, XamlXmlReaderSettings settings)
	{
		this.reader = reader;
		// Line info is kept only when the settings request it and the reader implements
		// IXmlLineInfo; otherwise it stays null.
		this.lineInfo = settings.ProvideLineInfo ? reader as IXmlLineInfo : null;
		this.context = context;
		this.whitespace = new WhitespaceHandler();
		this.pending = new Queue<ReaderNode>();
		this.settings = settings;
		if (settings.XmlSpacePreserve)
		{
			this.whitespace.SetPreserve(true);
		}
	}
}

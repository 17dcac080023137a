using System;
using System.Xaml;

internal sealed partial class ReaderBuilder
{
	private XamlSchemaContext schemaContext;
	private ScopeStack<ScopeItem> scopes;
	private WriterMode mode;
	private System.Uri baseUri;
	
	public ReaderBuilder(WriterMode ba, ParserContext bb, ScopeStack<ScopeItem> bc)
	{
		mode = ba;
		schemaContext = bb.pw();
		scopes = bc;
		// Only in mode none is the top scope's value cleared to null before setup continues.
		if ((ba == WriterMode.none))
		{
			bc.ts().awv(null);
		}
		oj(bb.dhh());
	}
	private void oj(System.Uri uri)
	{
		baseUri = uri;
	}
}

/*
 * Sets up reader state from a writer mode, a parser context and a shared scope stack, copying the
 * context's schema context and base URI.
 */
using System;
using System.Xaml;

internal sealed partial class ReaderBuilder
{
	private XamlSchemaContext schemaContext;
	private ScopeStack<ScopeItem> scopes;
	private WriterMode mode;
	private Uri baseUri;
	
	public ReaderBuilder(WriterMode mode, ParserContext context, ScopeStack<ScopeItem> scopes)
	{
		this.mode = mode;
		schemaContext = context.GetSchemaContext();
		this.scopes = scopes;
		// In none mode, the top scope's value on the shared stack is cleared.
		if (mode == WriterMode.none)
		{
			scopes.GetTop().SetValue(null);
		}
		SetBaseUri(context.GetBaseUri());
	}
	private void SetBaseUri(Uri uri)
	{
		baseUri = uri;
	}
}

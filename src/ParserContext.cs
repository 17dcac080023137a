using System;
using System.Xaml;

/// <summary>
/// What a parser hands a writer: its schema context and the base URI of the markup.
/// </summary>
internal sealed class ParserContext
{
	private readonly XamlSchemaContext schemaContext;
	private readonly Uri baseUri;
	
	public ParserContext(XamlSchemaContext schemaContext, Uri baseUri)
	{
		this.schemaContext = schemaContext;
		this.baseUri = baseUri;
	}
	public XamlSchemaContext GetSchemaContext()
	{
		return schemaContext;
	}
	public Uri GetBaseUri()
	{
		return baseUri;
	}
}

/*
 * Abstract base for a map from keys to namespaces: subclasses store pairs, look them up and list
 * them as namespace declarations, keeping the schema context given at construction.
 */
using System;
using System.Xaml;
using System.Collections.Generic;
using System.Reflection;

internal abstract class NamespaceResolverBase
{
	private XamlSchemaContext schemaContext;
	private Func<string, string> resolver;
	protected Assembly SourceAssembly;
	
	public abstract void Register(string key, string value);
	public abstract string Lookup(string key);
	public abstract IEnumerable<NamespaceDeclaration> GetNamespaces();
	protected NamespaceResolverBase(XamlSchemaContext schemaContext)
	{
		this.schemaContext = schemaContext;
	}
}

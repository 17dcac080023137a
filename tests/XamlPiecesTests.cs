/*
 * Tests a type-list converter, an adapter that turns XAML writer calls into compact
 * markup-extension text, and how a reader builder treats a scope stack. Each writer test drives
 * one adapter through start, member, value and end calls, then reads its Text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Markup;
using System.Xaml;
using Xunit;

namespace XamlPieces
{
	public class BindingExtension : MarkupExtension
	{
		public string Mode { get; set; }
		public object Source { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) => null;
	}
}

public class XamlPiecesTests
{
	static readonly XamlSchemaContext Schema = new XamlSchemaContext();
	/// <summary>
	/// Each adapter writes to a fresh StringWriter but shares the one schema context, so XAML types
	/// looked up in the tests match the ones the writer sees.
	/// </summary>
	static XamlWriterAdapter NewAdapter() => new XamlWriterAdapter(new XamlXmlWriter(new StringWriter(), Schema));

	// Resolves names of the System namespace, as a XAML reader's context would resolve prefixed names.
	sealed class Context : ITypeDescriptorContext, IXamlTypeResolver
	{
		/// <summary>
		/// "Int32" becomes "System.Int32"; a name outside System, such as "NoSuchType", makes
		/// Type.GetType return null.
		/// </summary>
		public Type Resolve(string qualifiedTypeName) => Type.GetType("System." + qualifiedTypeName);
		/// <summary>
		/// Only type-resolver requests are answered; any other service request gets null.
		/// </summary>
		public object GetService(Type serviceType) => serviceType == typeof(IXamlTypeResolver) ? this : null;
		public IContainer Container => null;
		public object Instance => null;
		public PropertyDescriptor PropertyDescriptor => null;
		public bool OnComponentChanging() => true;
		public void OnComponentChanged() { }
	}

	[Fact]
	public void TypeList_ConvertsEachNameInOrder_AndFailsOnOneThatDoesNotResolve()
	{
		var converter = new TypeListConverter();
		// Spaces after commas are ignored, and the types come back in input order.
		Assert.Equal(new[] { typeof(string), typeof(int), typeof(Guid) }, converter.ConvertFrom(new Context(), null, "String, Int32,Guid"));
		Assert.Throws<InvalidOperationException>(() => converter.ConvertFrom(new Context(), null, "String, NoSuchType"));
		// With no context there is no type resolver, so conversion is refused.
		Assert.Throws<NotSupportedException>(() => converter.ConvertFrom(null, CultureInfo.InvariantCulture, "String"));
	}

	[Fact]
	public void Writer_GivesCompactText_WithPositionalNamedEscapedAndNestedParts()
	{
		var binding = Schema.GetXamlType(typeof(XamlPieces.BindingExtension));
		var w = NewAdapter();
		w.WriteStartObject(binding);
		w.WriteStartMember(XamlLanguage.PositionalParameters);
		w.WriteValue("A");
		w.WriteValue("x y");
		w.WriteEndMember();
		w.WriteStartMember(binding.GetMember("Mode"));
		w.WriteValue("One'Way");
		w.WriteEndMember();
		w.WriteStartMember(binding.GetMember("Source"));
		w.WriteStartObject(XamlLanguage.Type);
		w.WriteStartMember(XamlLanguage.PositionalParameters);
		w.WriteValue("sys:String");
		w.WriteEndMember();
		w.WriteEndObject();
		w.WriteEndMember();
		// Text stays null until the outermost object is closed.
		Assert.Null(w.Text);
		w.WriteEndObject();
		// The value with a space is quoted, the apostrophe is backslash-escaped, and the nested
		// x:Type object is written inline.
		Assert.Equal("{p:Binding A, 'x y', Mode='One\\'Way', Source={x:Type sys:String}}", w.Text);
	}

	[Fact]
	public void Writer_FailsOnATypeThatIsNoMarkupExtension_AndThrowsOnANonStringValue()
	{
		var w = NewAdapter();
		w.WriteStartObject(XamlLanguage.String);
		w.WriteEndObject();
		// A type that is not a markup extension yields no text rather than an exception.
		Assert.Null(w.Text);

		w = NewAdapter();
		w.WriteStartObject(XamlLanguage.Type);
		w.WriteStartMember(XamlLanguage.PositionalParameters);
		Assert.Throws<ArgumentException>(() => w.WriteValue(1));
	}

	[Fact]
	public void ReaderBuilder_InModeNone_ClearsTheTopScopeValue()
	{
		var scopes = new ScopeStack<ScopeItem>();
		scopes.Push(new ScopeItem());
		scopes.GetTop().SetValue("kept");
		// The builder is discarded; only its constructor's effect on the shared stack is checked.
		new ReaderBuilder(WriterMode.none, new ParserContext(Schema, null), scopes);
		Assert.Null(scopes.GetTop().Value);
	}
}

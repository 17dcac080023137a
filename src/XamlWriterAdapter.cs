using System;
using System.Xaml;
using System.Text;
using System.Collections.Generic;

internal sealed partial class XamlWriterAdapter : XamlWriter
{
	private StringBuilder buffer;
	private Stack<XamlWriterAdapter.Frame> frames;
	private XamlWriterAdapter.WriterState state;
	private XamlXmlWriter writer;
	private XamlXmlWriterSettings settings;
	private WriterOptions options;
	private bool started;
	
	public XamlWriterAdapter(XamlXmlWriter writer)
	{
		ot(writer);
	}
	public XamlWriterAdapter(XamlXmlWriter writer, WriterOptions options)
	{
		this.options = options;
		ot(writer);
	}
	/// <summary>
	/// Nothing extra is released here; cleanup is left to the base writer.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
	}
	public override XamlSchemaContext SchemaContext
	{
		get
		{
			return writer.SchemaContext;
		}
	}
	/// <summary>
	/// Every write is forwarded to the current state object, which decides how the node is rendered
	/// and which state follows.
	/// </summary>
	public override void WriteStartObject(XamlType type)
	{
		state.Write(this, type);
	}
	public override void WriteGetObject()
	{
		state.Write(this);
	}
	public override void WriteEndObject()
	{
		state.WriteEndObject(this);
	}
	public override void WriteStartMember(XamlMember member)
	{
		state.Write(this, member);
	}
	public override void WriteEndMember()
	{
		state.WriteEndMember(this);
	}
	public override void WriteNamespace(NamespaceDeclaration ns)
	{
		state.Write(this, ns);
	}
	public override void WriteValue(object value)
	{
		// Only string values are accepted; any other value type, including null, throws
		// ArgumentException before reaching the state.
		string text = value as string;
		if (text == null)
		{
			throw new ArgumentException(ErrorMessages.auj());
		}
		state.Write(this, text);
	}
	
	private sealed partial class ReadyState : XamlWriterAdapter.ActionState
	{
		private ReadyState()
		{
		}
		/// <summary>
		/// Each state is a stateless singleton, so transitions swap shared instances instead of
		/// allocating.
		/// </summary>
		private static XamlWriterAdapter.WriterState instance = new XamlWriterAdapter.ReadyState();
	}
	private sealed partial class ValueState : XamlWriterAdapter.WriterState
	{
		private ValueState()
		{
		}
		private static XamlWriterAdapter.WriterState instance = new XamlWriterAdapter.ValueState();
	}
	private sealed partial class ElementState : XamlWriterAdapter.StateBase
	{
		private ElementState()
		{
		}
		private static XamlWriterAdapter.WriterState instance = new XamlWriterAdapter.ElementState();
	}
	private abstract partial class StateBase : XamlWriterAdapter.WriterState
	{
		public abstract string Execute();
		protected StateBase()
		{
		}
	}
	private sealed partial class AttributeState : XamlWriterAdapter.WriterState
	{
		private AttributeState()
		{
		}
		private static XamlWriterAdapter.WriterState instance = new XamlWriterAdapter.AttributeState();
	}
	private sealed partial class Frame
	{
		private XamlMember member;
		private NodeValue value;
		private XamlNodeType nodeType;
		private XamlType type;
		public Frame()
		{
		}
	}
	private sealed partial class NamespaceState : XamlWriterAdapter.ActionState
	{
		private NamespaceState()
		{
		}
		private static XamlWriterAdapter.WriterState instance = new XamlWriterAdapter.NamespaceState();
	}
	private abstract partial class WriterState
	{
		protected WriterState()
		{
		}
		/// <summary>
		/// Characters that force a value to be quoted or escaped when written, such as inside a
		/// markup extension.
		/// </summary>
		private static char[] escapeChars = new char[] { '\'', '"', ',', '=', '{', '}', '\\', ' ' };
	}
	private sealed partial class StartState : XamlWriterAdapter.StateBase
	{
		private StartState()
		{
		}
		private static XamlWriterAdapter.WriterState instance = new XamlWriterAdapter.StartState();
	}
	private abstract partial class ActionState : XamlWriterAdapter.WriterState
	{
		public abstract string GetContent();
		protected ActionState()
		{
		}
	}
	private sealed partial class EndState : XamlWriterAdapter.WriterState
	{
		private EndState()
		{
		}
		private static XamlWriterAdapter.WriterState instance = new XamlWriterAdapter.EndState();
	}
}

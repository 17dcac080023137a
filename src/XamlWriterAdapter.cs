/*
 * Adapts the XamlWriter calls onto a XamlXmlWriter by passing every write and end call to the
 * current state object. The states are nested singletons, and each receives the adapter itself.
 * Start-object, get-object, member, namespace and value calls go to state.Write overloads, and the
 * end calls go to WriteEndObject and WriteEndMember. Only string values are accepted, and the
 * schema context is read from the wrapped writer.
 */
using System;
using System.Xaml;
using System.Text;
using System.Collections.Generic;

internal sealed partial class XamlWriterAdapter : XamlWriter
{
	private StringBuilder buffer;
	private Stack<Frame> frames;
	private WriterState state;
	private XamlXmlWriter writer;
	private XamlXmlWriterSettings settings;
	private WriterOptions options;
	private bool started;
	
	public XamlWriterAdapter(XamlXmlWriter writer)
	{
		Initialize(writer);
	}
	public XamlWriterAdapter(XamlXmlWriter writer, WriterOptions options)
	{
		// Options are stored before Initialize runs. The one-argument constructor leaves them
		// unset.
		this.options = options;
		Initialize(writer);
	}
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
	}
	/// <summary>
	/// Read straight from the wrapped writer, so the adapter and the writer report the same
	/// context.
	/// </summary>
	public override XamlSchemaContext SchemaContext
	{
		get
		{
			return writer.SchemaContext;
		}
	}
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
		string text = value as string;
		// Any value that is not a string, including null, throws an ArgumentException before the
		// state sees it.
		if (text == null)
		{
			throw new ArgumentException(ErrorMessages.auj());
		}
		state.Write(this, text);
	}
	
	private sealed partial class ReadyState : ActionState
	{
		private ReadyState()
		{
		}
		private static WriterState instance = new ReadyState();
	}
	private sealed partial class ValueState : WriterState
	{
		private ValueState()
		{
		}
		private static WriterState instance = new ValueState();
	}
	private sealed partial class ElementState : StateBase
	{
		private ElementState()
		{
		}
		private static WriterState instance = new ElementState();
	}
	private abstract partial class StateBase : WriterState
	{
		public abstract string GetValueSeparator();
		protected StateBase()
		{
		}
	}
	private sealed partial class AttributeState : WriterState
	{
		private AttributeState()
		{
		}
		private static WriterState instance = new AttributeState();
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
	private sealed partial class NamespaceState : ActionState
	{
		private NamespaceState()
		{
		}
		private static WriterState instance = new NamespaceState();
	}
	private abstract partial class WriterState
	{
		protected WriterState()
		{
		}
		/// <summary>
		/// Quotes, comma, equals, braces, backslash and space, held once for all states.
		/// </summary>
		private static char[] escapeChars = new char[] { '\'', '"', ',', '=', '{', '}', '\\', ' ' };
	}
	private sealed partial class StartState : StateBase
	{
		private StartState()
		{
		}
		private static WriterState instance = new StartState();
	}
	private abstract partial class ActionState : WriterState
	{
		public abstract string GetMemberSeparator();
		protected ActionState()
		{
		}
	}
	private sealed partial class EndState : WriterState
	{
		private EndState()
		{
		}
		private static WriterState instance = new EndState();
	}
}

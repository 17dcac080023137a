using System.Collections.Generic;
using System.Text;
using System.Xaml;

internal sealed partial class XamlWriterAdapter
{
	/// <summary>
	/// The compact text of the markup extension written; null while the stream isn't closed or once it failed.
	/// </summary>
	internal string Text => state == EndState.Instance ? buffer?.ToString() : null;
	
	private void Initialize(XamlXmlWriter writer)
	{
		this.writer = writer;
		settings = writer.Settings;
		state = AttributeState.Instance;
		buffer = new StringBuilder();
		frames = new Stack<Frame>();
	}
	private void Fail()
	{
		buffer = null;
		state = EndState.Instance;
	}
	
	private sealed partial class Frame
	{
		public XamlMember Member { get => member; set => member = value; }
		public NodeValue Value { get => value; set => this.value = value; }
	}
	private abstract partial class WriterState
	{
		public virtual void Write(XamlWriterAdapter w, XamlType type) => w.Fail();
		public virtual void Write(XamlWriterAdapter w) => w.Fail();
		public virtual void WriteEndObject(XamlWriterAdapter w) => w.Fail();
		public virtual void Write(XamlWriterAdapter w, XamlMember member) => w.Fail();
		public virtual void WriteEndMember(XamlWriterAdapter w) => w.Fail();
		public virtual void Write(XamlWriterAdapter w, NamespaceDeclaration ns) => w.Fail();
		public virtual void Write(XamlWriterAdapter w, string value) => w.Fail();
		
		/// <summary>Opens a markup extension as "{prefix:Name", after the given separator.</summary>
		protected static void Open(XamlWriterAdapter w, XamlType type, string separator)
		{
			if (!type.IsMarkupExtension)
			{
				w.Fail();
				return;
			}
			string prefix = w.SchemaContext.GetPreferredPrefix(type.PreferredXamlNamespace);
			string name = type.Name.EndsWith("Extension") && type.Name.Length > "Extension".Length ? type.Name.Substring(0, type.Name.Length - "Extension".Length) : type.Name;
			w.buffer.Append(separator).Append('{').Append(string.IsNullOrEmpty(prefix) ? "" : prefix + ":").Append(name);
			w.frames.Push(new Frame { Value = new NodeValue() });
			w.state = ReadyState.Instance;
		}
		/// <summary>After a value or a nested object: more may follow only in the positional parameters.</summary>
		protected static void AfterValue(XamlWriterAdapter w)
		{
			if (w.frames.Count == 0)
				w.state = EndState.Instance;
			else
				w.state = w.frames.Peek().Member == XamlLanguage.PositionalParameters ? ElementState.Instance : ValueState.Instance;
		}
		protected static string Escape(string value)
		{
			if (value.IndexOfAny(escapeChars) < 0)
				return value;
			return "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
		}
	}
	/// <summary>Before anything: only the markup extension itself may start.</summary>
	private sealed partial class AttributeState
	{
		public static WriterState Instance => instance;
		public override void Write(XamlWriterAdapter w, XamlType type) => Open(w, type, "");
	}
	/// <summary>In an object, between members; GetMemberSeparator gives the text before the next member.</summary>
	private abstract partial class ActionState
	{
		public override void Write(XamlWriterAdapter w, XamlMember member)
		{
			Frame frame = w.frames.Peek();
			if (!frame.Value.Add(member))
			{
				w.Fail();
				return;
			}
			frame.Member = member;
			w.buffer.Append(GetMemberSeparator());
			if (member != XamlLanguage.PositionalParameters)
				w.buffer.Append(member.Name).Append('=');
			w.state = StartState.Instance;
		}
		public override void WriteEndObject(XamlWriterAdapter w)
		{
			w.buffer.Append('}');
			w.frames.Pop();
			AfterValue(w);
		}
	}
	/// <summary>Right after the type name.</summary>
	private sealed partial class ReadyState
	{
		public static WriterState Instance => instance;
		public override string GetMemberSeparator() => " ";
	}
	/// <summary>After a member.</summary>
	private sealed partial class NamespaceState
	{
		public static WriterState Instance => instance;
		public override string GetMemberSeparator() => ", ";
	}
	/// <summary>In a member, where a value or a nested object may come; GetValueSeparator gives the text before it.</summary>
	private abstract partial class StateBase
	{
		public override void Write(XamlWriterAdapter w, XamlType type) => Open(w, type, GetValueSeparator());
		public override void Write(XamlWriterAdapter w, string value)
		{
			w.buffer.Append(GetValueSeparator()).Append(Escape(value));
			AfterValue(w);
		}
	}
	/// <summary>In a member, before its value.</summary>
	private sealed partial class StartState
	{
		public static WriterState Instance => instance;
		public override string GetValueSeparator() => "";
	}
	/// <summary>In the positional parameters, after a value.</summary>
	private sealed partial class ElementState
	{
		public static WriterState Instance => instance;
		public override string GetValueSeparator() => ", ";
		public override void WriteEndMember(XamlWriterAdapter w) => w.state = NamespaceState.Instance;
	}
	/// <summary>In a named member, after its value.</summary>
	private sealed partial class ValueState
	{
		public static WriterState Instance => instance;
		public override void WriteEndMember(XamlWriterAdapter w) => w.state = NamespaceState.Instance;
	}
	/// <summary>The stream is closed or has failed: nothing more may be written.</summary>
	private sealed partial class EndState
	{
		public static WriterState Instance => instance;
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class DependencyWalker
{
	/// <summary>
	/// Yields, lazily, the dependency each declaration of the scope resolves to, skipping those
	/// that resolve to null.
	/// </summary>
	public IEnumerable<Dependency> Walk(Scope scope, IDictionary<string, Dependency> context, LookupOptions mode)
	{
		return new DependencyEnumerator(-2) { owner = this, scope = scope, context = context, mode = mode };
	}

	/// <summary>
	/// Looks the declaration's name up in what the context holds; null when it is absent.
	/// </summary>
	internal Dependency ResolveDependency(Declaration declaration, IDictionary<string, Dependency> context, LookupOptions mode)
	{
		Dependency dependency;
		return context.TryGetValue(declaration.Name, out dependency) ? dependency : null;
	}

	private sealed partial class DependencyEnumerator
	{
		private int state;

		private Dependency current;

		private readonly int initialThreadId;

		public DependencyWalker owner;

		public Scope scope;

		public IDictionary<string, Dependency> context;

		public LookupOptions mode;

		private List<Declaration>.Enumerator declarations;

		Dependency IEnumerator<Dependency>.Current
		{
			[DebuggerHidden]
			get { return this.current; }
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get { return this.current; }
		}

		[DebuggerHidden]
		void IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}

		[DebuggerHidden]
		void IDisposable.Dispose()
		{
			// A walk cut short while inside the declarations releases them.
			if (this.state == -3 || this.state == 1)
			{
				this.ReleaseDeclarations();
			}
		}

		[DebuggerHidden]
		IEnumerator<Dependency> IEnumerable<Dependency>.GetEnumerator()
		{
			if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				return this;
			}
			return new DependencyEnumerator(0) { owner = this.owner, scope = this.scope, context = this.context, mode = this.mode };
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<Dependency>)this).GetEnumerator();
		}

		private void ReleaseDeclarations()
		{
			this.state = -1;
			((IDisposable)this.declarations).Dispose();
		}
	}
}

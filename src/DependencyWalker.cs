/*
 * Lazily yields a Dependency for each scope declaration that the walker resolves to non-null,
 * skipping null results and keeping one list enumerator alive across MoveNext calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class DependencyWalker
{
	private sealed partial class DependencyEnumerator : IEnumerable<Dependency>, IEnumerable, IEnumerator<Dependency>, IDisposable, IEnumerator
	{
		[DebuggerHidden]
		public DependencyEnumerator(int state)
		{
			this.state = state;
			this.initialThreadId = Environment.CurrentManagedThreadId;
		}

		bool IEnumerator.MoveNext()
		{
			bool finished = false;
			try
			{
				int currentState = this.state;
				DependencyWalker walker = this.owner;
				if (currentState == 0)
				{
					this.state = -1;
					// An empty list with IncludeEmpty unset ends the sequence before any
					// enumerator is taken.
					if (this.scope.GetDeclarations().Count == 0 && (this.scope.GetOptions() & LookupOptions.IncludeEmpty) == 0)
					{
						finished = true;
						return false;
					}
					this.declarations = this.scope.GetDeclarations().GetEnumerator();
					this.state = -3;
				}
				else if (currentState == 1)
				{
					// Resume after a yielded item on the same enumerator.
					this.state = -3;
				}
				else
				{
					finished = true;
					return false;
				}
				while (this.declarations.MoveNext())
				{
					Declaration declaration = this.declarations.Current;
					Dependency dependency = walker.ResolveDependency(declaration, this.context, this.mode);
					if (dependency != null)
					{
						this.current = dependency;
						this.state = 1;
						finished = true;
						return true;
					}
				}
				// State stays -3, so any later call exits through the else branch.
				this.ReleaseDeclarations();
				this.declarations = default(List<Declaration>.Enumerator);
				finished = true;
				return false;
			}
			finally
			{
				// finished is set before every return, so Dispose runs only when an exception
				// escapes.
				if (!finished)
				{
					((IDisposable)this).Dispose();
				}
			}
		}
	}
}

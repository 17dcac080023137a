/*
 * Flag set for lookups; IncludeEmpty is the only bit beyond None.
 */
using System;

[Flags]
internal enum LookupOptions
{
	None = 0,
	IncludeEmpty = 1
}

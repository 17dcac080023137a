using System;

/// <summary>
/// Sources that an SDK search leaves out.
/// </summary>
[Flags]
enum SearchFlags
{
    None = 0,
    NoEnvironment = 1,
    NoProcess = 2,
    NoHost = 4,
    NoPath = 8,
}

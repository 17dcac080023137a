using System;

/// <summary>
/// The project that a toolset is dispatched for.
/// </summary>
interface IToolsetDispatchingSpec
{
    string ProjectName { get; }

    Version ProjectVersion { get; }
}

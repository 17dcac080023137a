/*
 * An immutable holder of a project name and version, set once in the constructor.
 */
using System;

sealed class ToolsetDispatchingSpec : IToolsetDispatchingSpec
{
    public ToolsetDispatchingSpec(string projectName, Version projectVersion)
    {
        ProjectName = projectName;
        ProjectVersion = projectVersion;
    }

    public string ProjectName { get; }

    public Version ProjectVersion { get; }
}

/*
 * Decides whether one product edition is installed or running, given an installation kind and a
 * platform. The constructor picks a locator for the kind, and that locator supplies the registry
 * root, the executable name and the expected major and minor version that the checks use. The root
 * can be replaced through SetRoot, which changes the key the registry check opens. Registry and
 * process probes are built lazily around this detector.
 */
using System;
using System.IO;

sealed partial class InstallationDetector
{
    public InstallationDetector(InstallationKind kind, PlatformKind platform)
    {
        m_Kind = kind;
        SetPlatform(platform);
        // Each kind maps to exactly one locator class; an unmapped kind throws before m_Root is
        // set.
        switch (m_Kind)
        {
            case InstallationKind.Advanced:
                m_Locator = new InstallationLocator(GetPlatform());
                break;
            case InstallationKind.Standard:
                m_Locator = new RegistryEntryBase(GetPlatform());
                break;
            case InstallationKind.Trial:
                m_Locator = new CurrentUserEntry(GetPlatform());
                break;
            case InstallationKind.Cloud:
                m_Locator = new ExtendedLocator(GetPlatform());
                break;
            case InstallationKind.Professional:
                m_Locator = new DefaultExtendedLocator(GetPlatform());
                break;
            case InstallationKind.Community:
                m_Locator = new EntryBase(GetPlatform());
                break;
            case InstallationKind.MarkItZero:
                m_Locator = new EntryDescriptor(GetPlatform());
                break;
            default:
                throw new NotImplementedException("Layout not implemented");
        }
        // m_Root holds a snapshot of InstallRoot, and GetRoot returns that snapshot rather than a
        // fresh locator value.
        m_Root = m_Locator.InstallRoot;
    }

    public InstallationKind GetKind() => m_Kind;

    public PlatformKind GetPlatform() => m_Platform;

    private void SetPlatform(PlatformKind value)
    {
        m_Platform = value;
    }

    public bool IsPlatformKnown()
    {
        // Relies on the enum's numeric order: true for Community and every platform value above
        // it.
        return GetPlatform() >= PlatformKind.Community;
    }

    internal Locator GetLocator() => m_Locator;

    public string GetRoot() => m_Root;

    public void SetRoot(string value)
    {
        m_Root = value;
    }

    public RegistryProbe GetRegistryProbe()
    {
        // Created on first request and cached, so later calls on this detector return the same
        // probe.
        if (m_RegistryProbe == null)
        {
            m_RegistryProbe = new RegistryProbe(this);
        }
        return m_RegistryProbe;
    }

    public ProcessProbe GetProcessProbe()
    {
        if (m_ProcessProbe == null)
        {
            m_ProcessProbe = new ProcessProbe(this);
        }
        return m_ProcessProbe;
    }

    // Installation

    public bool IsInstalledInRegistry()
    {
        // The subkey is the current root plus a fixed suffix from the string table, opened
        // read-only under HKLM.
        var keyName = GetRoot() + StringTable.GetString(-1652478946);

        using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName, false))
        {
            if (key == null)
                return false;

            // A missing or non-string Directory value becomes null through the as cast and fails
            // the check.
            var keyValue = key.GetValue("Directory") as string;

            if (string.IsNullOrEmpty(keyValue))
                return false;
            // The registry entry alone is not enough: the named directory must also exist on disk.
            if (!Directory.Exists(keyValue))
                return false;
        }

        return true;
    }

    public bool IsProcessRunning(bool currentSession)
    {
        using var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
        // A null session id turns off session filtering, so a process in any session can match.
        int? sessionId = currentSession ? (int?)currentProcess.SessionId : null;

        var processes = System.Diagnostics.Process.GetProcessesByName(GetProcessName());

        try
        {
            foreach (var i in processes)
            {
                if (sessionId == null || i.SessionId == sessionId.Value)
                {
                    try
                    {
                        var fileVersionInfo = i.MainModule.FileVersionInfo;
                        // With a locator at 8.0, a process whose product version is 8.1 is skipped
                        // and the search goes on.
                        if (
                            fileVersionInfo.ProductMajorPart != GetLocator().MajorVersion ||
                            fileVersionInfo.ProductMinorPart != GetLocator().MinorVersion
                            )
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Reached on a version match or when reading the main module throws, so an
                    // unreadable process counts as running.
                    return true;
                }
            }
        }
        finally
        {
            // Disposes every process handle fetched, including after the early return above.
            foreach (var i in processes)
                i.Dispose();
        }

        return false;
    }

    public string GetProcessName() => m_Locator.OriginalExecutableName;

    private readonly InstallationKind m_Kind;
    private PlatformKind m_Platform;
    private readonly Locator m_Locator;
    private string m_Root;
    private RegistryProbe m_RegistryProbe;
    private ProcessProbe m_ProcessProbe;
}

/// <summary>
/// Registry side of one installation that an InstallationDetector found: the add-in
/// registrations under its root in HKLM.
/// </summary>
sealed class RegistryProbe
{
    readonly InstallationDetector m_Detector;

    public RegistryProbe(InstallationDetector detector)
    {
        m_Detector = detector;
    }

    public void Register(string name, string path, string arguments, string directory, IntegrationRegistrationOptions options)
    {
        using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(GetKeyName(name)))
        {
            key.SetValue("Path", path);
            if (arguments != null)
                key.SetValue("Arguments", arguments);
            key.SetValue("Directory", directory);
        }
    }

    public void Unregister(string name)
    {
        Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(GetKeyName(name), false);
    }

    string GetKeyName(string name) => m_Detector.GetRoot() + "\\" + name;
}

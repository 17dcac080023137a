/// <summary>
/// Registry side of one installation that an InstallationDetector found.
/// </summary>
sealed class RegistryProbe
{
    readonly InstallationDetector m_Detector;

    public RegistryProbe(InstallationDetector detector)
    {
        m_Detector = detector;
    }
}

/// <summary>
/// Process side of one installation that an InstallationDetector found.
/// </summary>
sealed class ProcessProbe
{
    readonly InstallationDetector m_Detector;

    public ProcessProbe(InstallationDetector detector)
    {
        m_Detector = detector;
    }
}

/// <summary>
/// Settings of a process run.
/// </summary>
sealed class ProcessOptions
{
    public bool HasLogFile { get; set; }
}

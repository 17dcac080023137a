/// <summary>
/// Which configuration files a lookup reads.
/// </summary>
enum ConfigFileScope
{
    /// <summary>
    /// The user's file, then the machine's.
    /// </summary>
    Default,
}

/// <summary>
/// The install scope; RegistryPath maps each to one name source under HKLM.
/// </summary>
enum HiveKind
{
    Local,
    LocalMachineCommon,
    LocalMachineTopLevel
}

/// <summary>
/// ProductInstaller.HasExistingComponent relies on the order: present states, then Partial, then
/// Absent.
/// </summary>
enum ProductState
{
    Installed,
    Partial,
    Absent
}

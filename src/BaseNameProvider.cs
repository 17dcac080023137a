/// <summary>
/// Names the key that RegistryPath roots its configuration at.
/// </summary>
internal interface BaseNameProvider
{
    string DisplayName { get; }
}

/// <summary>
/// Options for integration registration; the tests pass None, its only value.
/// </summary>
enum IntegrationRegistrationOptions
{
    None
}

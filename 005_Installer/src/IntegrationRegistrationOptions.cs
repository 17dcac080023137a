/// <summary>
/// None is 0 and the only member; every registration shown passes it.
/// </summary>
enum IntegrationRegistrationOptions
{
    None
}

using System.Configuration;

/// <summary>
/// Registers settings under the names that their accessors look up.
/// </summary>
static class SettingsPropertyNames
{
    /// <summary>
    /// A renamed SettingsProperty keeps its attributes and default value.
    /// </summary>
    public static void Rename(this SettingsPropertyCollection properties, string name, string newName)
    {
        SettingsProperty property = properties[name];
        properties.Remove(name);
        property.Name = newName;
        properties.Add(property);
    }
}

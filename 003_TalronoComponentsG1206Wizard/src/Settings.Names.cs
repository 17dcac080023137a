using System.Configuration;

namespace Talrono.Components.G1206.Wizard
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Registers each setting under the hidden name its accessor looks up.
        /// </summary>
        public Settings()
        {
            Rename(nameof(DefaultWindowFormLocation), StringTable.GetString(0x19C9A743));
            Rename(nameof(DefaultWindowFormState), StringTable.GetString(0x19C9A763));
            Rename(nameof(DefaultWindowFormClientSize), StringTable.GetString(0x19C9A706));
        }

        /// <summary>
        /// A renamed SettingsProperty keeps its attributes and default value.
        /// </summary>
        void Rename(string name, string newName)
        {
            SettingsProperty property = Properties[name];
            Properties.Remove(name);
            property.Name = newName;
            Properties.Add(property);
        }
    }
}

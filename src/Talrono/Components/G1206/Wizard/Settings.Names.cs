namespace Talrono.Components.G1206.Wizard
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Registers each setting under the hidden name its accessor looks up.
        /// </summary>
        public Settings()
        {
            Properties.Rename(nameof(DefaultWindowFormLocation), StringTable.GetString(0x19C9A743));
            Properties.Rename(nameof(DefaultWindowFormState), StringTable.GetString(0x19C9A763));
            Properties.Rename(nameof(DefaultWindowFormClientSize), StringTable.GetString(0x19C9A706));
        }
    }
}

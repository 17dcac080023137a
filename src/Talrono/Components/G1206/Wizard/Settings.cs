using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Talrono.Components.G1206.Wizard
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.6.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized((global::System.Configuration.SettingsBase)new Settings());

        [global::System.Configuration.UserScopedSettingAttribute]
        [DebuggerNonUserCode]
        [global::System.Configuration.DefaultSettingValueAttribute("-1, -1")]
        public Point DefaultWindowFormLocation
        {
            get
            {
                return (Point)this[StringTable.GetString(0x19C9A743)];
            }
            set
            {
                this[StringTable.GetString(0x19C9A743)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute]
        [DebuggerNonUserCode]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public FormWindowState DefaultWindowFormState
        {
            get
            {
                return (FormWindowState)this[StringTable.GetString(0x19C9A763)];
            }
            set
            {
                this[StringTable.GetString(0x19C9A763)] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute]
        [DebuggerNonUserCode]
        public Size DefaultWindowFormClientSize
        {
            get
            {
                return (Size)this[StringTable.GetString(0x19C9A706)];
            }
            set
            {
                this[StringTable.GetString(0x19C9A706)] = value;
            }
        }

        public static Settings Default
        {
            get
            {
                return global::Talrono.Components.G1206.Wizard.Settings.defaultInstance;
            }
        }
    }
}

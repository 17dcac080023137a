/*
 * Checks the wizard's window settings defaults: location (-1, -1), Normal state and an empty
 * client size. It then checks that values changed on Settings.Default and saved are seen by a new
 * Settings instance.
 */
using System.Drawing;
using System.Windows.Forms;
using Talrono.Components.G1206.Wizard;
using Xunit;

public class WizardSettingsTests
{
    [Fact]
    public void Defaults_SaveAndReadBack()
    {
        var settings = Settings.Default;
        Assert.Equal(new Point(-1, -1), settings.DefaultWindowFormLocation);
        Assert.Equal(FormWindowState.Normal, settings.DefaultWindowFormState);
        Assert.Equal(Size.Empty, settings.DefaultWindowFormClientSize);

        settings.DefaultWindowFormLocation = new Point(10, 20);
        settings.DefaultWindowFormState = FormWindowState.Maximized;
        settings.DefaultWindowFormClientSize = new Size(300, 200);
        settings.Save();

        // A separate instance, so the values it shows must come through Save rather than through
        // Default's own object.
        var read = new Settings();
        Assert.Equal(new Point(10, 20), read.DefaultWindowFormLocation);
        Assert.Equal(FormWindowState.Maximized, read.DefaultWindowFormState);
        Assert.Equal(new Size(300, 200), read.DefaultWindowFormClientSize);
    }
}

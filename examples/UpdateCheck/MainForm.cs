using System;
using System.Windows.Forms;

/// <summary>
/// The application's window: a Help menu with the manual update check and the automatic-updates option.
/// </summary>
sealed class MainForm : Form
{
    public MainForm(AppUpdateEngine engine)
    {
        Text = engine.ProductName + " " + AppUpdateEngine.Current;

        var check = new ToolStripMenuItem("Check for updates...", null, (s, e) => engine.ShowUpdateRetreivingUI());
        var automatic = new ToolStripMenuItem("Automatic updates") { CheckOnClick = true, Checked = engine.AutomaticUpdatesEnabled };
        automatic.CheckedChanged += (s, e) => engine.AutomaticUpdatesEnabled = automatic.Checked;
        // The manual check turns automatic updates back on.
        check.Click += (s, e) => automatic.Checked = engine.AutomaticUpdatesEnabled;

        var menu = new MenuStrip();
        menu.Items.Add(new ToolStripMenuItem("Help", null, check, automatic));
        MainMenuStrip = menu;
        Controls.Add(menu);
    }
}

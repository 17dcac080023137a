using System;
using System.IO;
using System.Windows.Forms;
using SELVARIA.Deployment.Updating;

/// <summary>
/// The application's update engine: its feed is the file latest-version.txt beside the
/// executable, holding the newest version's number, compared with this assembly's version.
/// </summary>
sealed class AppUpdateEngine : UpdateEngineBase
{
    static readonly string Feed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "latest-version.txt");

    public static Version Current => typeof(AppUpdateEngine).Assembly.GetName().Version;

    static Version Latest() =>
        File.Exists(Feed) && Version.TryParse(File.ReadAllText(Feed).Trim(), out var v) ? v : null;

    protected override bool HasUpdates() => Latest() is Version latest && latest > Current;

    protected override void RunUpdateRetreivingUI()
    {
        UpdateRetreivingUIVisible = true;
        try
        {
            Version latest = Latest();
            string text = latest != null && latest > Current
                ? $"Would fetch {ProductName} {latest} (this is {Current}) from {Feed}."
                : $"{ProductName} {Current} is up to date ({Feed}).";
            MessageBox.Show(text, ProductName);
        }
        finally
        {
            UpdateRetreivingUIVisible = false;
        }
    }
}

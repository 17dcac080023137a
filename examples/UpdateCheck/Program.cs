using System;
using System.Windows.Forms;
using SELVARIA.Deployment.Updating;

static class Program
{
    [STAThread]
    static void Main()
    {
        var engine = new AppUpdateEngine();
        // Starts the scheduled check; in the helper process started with the hosting switch it
        // runs the check and exits instead.
        engine.AtStart(UpdateEngineStartScope.All);

        Application.EnableVisualStyles();
        Application.Run(new MainForm(engine));
    }
}

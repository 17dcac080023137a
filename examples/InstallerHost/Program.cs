using System;
using Talrono.Eazfuscator.NET.Deployment.Installer;

/// <summary>
/// Does the installer host's part: puts each name=value argument into the custom action's
/// parameters and runs it.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        var installer = new ProductInstaller();
        foreach (string argument in args)
        {
            int separator = argument.IndexOf('=');
            if (separator < 0)
            {
                Console.Error.WriteLine("Expected name=value: " + argument);
                return 2;
            }
            installer.Parameters[argument.Substring(0, separator)] = argument.Substring(separator + 1);
        }

        installer.Run();
        return 0;
    }
}

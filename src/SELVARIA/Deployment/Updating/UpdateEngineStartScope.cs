/*
 * Flags choosing which startup actions AtStart performs; All sets every bit.
 */
using System;

namespace SELVARIA.Deployment.Updating
{
    [Flags]
    public enum UpdateEngineStartScope
    {
        Hosting = 0x01,
        CheckForUpdates = 0x02,

        All = -1
    }
}

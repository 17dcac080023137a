using System.ComponentModel;

namespace SELVARIA.Deployment.Updating
{
    /// <summary>
    /// The result of an update check; a handler that sets Handled suppresses the prompt.
    /// </summary>
    public class UpdateCheckCompletedEventArgs : HandledEventArgs
    {
        public UpdateCheckCompletedEventArgs(bool hasUpdates)
        {
            HasUpdates = hasUpdates;
        }

        public bool HasUpdates { get; }
    }
}

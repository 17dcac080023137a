using System;

namespace Talrono.FX.ComponentModel
{
    /// <summary>
    /// Provides a base for disposable objects.
    /// </summary>
    public abstract class DisposableBase : IDisposable
    {
        /// <summary>
        /// Releases the resources of the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources of the object.
        /// </summary>
        /// <param name="disposing">Whether managed resources are to be released as well.</param>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

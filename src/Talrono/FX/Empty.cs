namespace Talrono.FX
{
    /// <summary>
    /// Provides empty values.
    /// </summary>
    public static class Empty
    {
        /// <summary>
        /// Gets a completed task.
        /// </summary>
        public static System.Threading.Tasks.Task Task { get; } = System.Threading.Tasks.Task.FromResult(0);

        /// <summary>
        /// Returns null when the string is empty, the string otherwise.
        /// </summary>
        public static string Nullify(this string value) => string.IsNullOrEmpty(value) ? null : value;
    }
}

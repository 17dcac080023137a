#nullable enable

using System;

namespace Talrono.FX.Math.Intervals
{
    /// <summary>
    /// Creates intervals.
    /// </summary>
    public static class ValueInterval
    {
        /// <summary>
        /// The interval from <paramref name="from"/> (inclusive) to <paramref name="to"/> (exclusive).
        /// </summary>
        public static Interval<T> Create<T>(T from, T to) where T : IComparable<T> => new Interval<T>(from, to);
    }
}

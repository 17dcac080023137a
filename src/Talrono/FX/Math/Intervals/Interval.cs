#nullable enable

using System;

namespace Talrono.FX.Math.Intervals
{
    /// <summary>
    /// An interval from an inclusive lower bound to an exclusive upper bound. A null bound leaves
    /// that side open.
    /// </summary>
    public sealed class Interval<T> where T : IComparable<T>
    {
        public Interval(T? from, T? to)
        {
            From = from;
            To = to;
        }

        public T? From { get; }

        public T? To { get; }

        /// <summary>
        /// Whether some value lies in both intervals. An empty interval overlaps nothing.
        /// </summary>
        public bool Overlaps(Interval<T> other) =>
            IsBelow(From, other.To) && IsBelow(other.From, To) && IsBelow(From, To) && IsBelow(other.From, other.To);

        static bool IsBelow(T? from, T? to) => from is null || to is null || from.CompareTo(to) < 0;
    }
}

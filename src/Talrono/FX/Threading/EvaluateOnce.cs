using System;

namespace Talrono.FX.Threading
{
    /// <summary>
    /// Evaluates a function once, on first use, and keeps its result, null included.
    /// </summary>
    public sealed class EvaluateOnce<T>
    {
        public EvaluateOnce(Func<T> evaluate)
        {
            m_Value = new Lazy<T>(evaluate);
        }

        readonly Lazy<T> m_Value;

        public T Value => m_Value.Value;
    }
}

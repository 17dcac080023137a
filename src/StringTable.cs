using System.Collections.Concurrent;
using System.Globalization;
using System.IO;

static partial class StringTable
{
    /// <summary>
    /// Concurrent dictionary so several threads can look up and fill one cache of strings by id.
    /// </summary>
    private static readonly ConcurrentDictionary<int, string> m_Cache = new ConcurrentDictionary<int, string>();
    private static StreamBuffer m_StreamBuffer;

    /// <summary>
    /// Stand-in lookup: gives an opaque token for a hidden string, <c>s</c> followed by its id; it decodes nothing.
    /// </summary>
    public static string GetString(int id) => m_Cache.GetOrAdd(id, key => "s" + key.ToString(CultureInfo.InvariantCulture));

    private sealed class StreamBuffer
    {
        public StreamBuffer(Stream stream)
        {
            m_Stream = stream;
            m_Buffer = new byte[4];
        }

        private Stream m_Stream;
        private byte[] m_Buffer;
    }
}

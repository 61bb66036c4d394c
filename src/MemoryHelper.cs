/*
 * Copies a whole seekable stream from its start into a new byte array sized by its Length, and
 * optionally closes the stream.
 */
using System.IO;

namespace BrimeRio
{
    public static class MemoryHelper
    {
        public static byte[] ExtractData(Stream strm, bool close = false)
        {
            byte[] newData = new byte[strm.Length];
            // The stream is rewound first, so the result is the whole stream whatever the caller's
            // current position.
            strm.Seek(0, SeekOrigin.Begin);
            strm.Read(newData, 0, (int)strm.Length);

            if (close)
                strm.Close();
            return newData;
        }
    }
}

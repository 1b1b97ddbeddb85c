using System;
using System.IO;

namespace SentinelLDK
{
    /// <summary>
    /// An object containing the size of a block of memory on the dongle and the contents of it in byte[] format.
    /// </summary>
    public class ReadOnlyMemory
    {
        /// <summary>
        /// The size of data returned.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// A byte array object containg the readonly data.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Retrieves the string contents of the byte array obtained from the library call.
        /// </summary>
        /// <returns>A string representation of the byte array contents.</returns>
        public string AsString()
        {
            string str = string.Empty;
            // Reading stops at the first zero byte or at Size, whichever comes first. For example,
            // bytes 41 42 00 43 give "AB".
            if(this.Data != null && this.Size > 0)
            {
                for(int i = 0; i < this.Size; i++)
                {
                    if(this.Data[i] == 0)
                    {
                        break;
                    }
                    else
                    {
                        // Each byte is mapped to one character of the same code, so this handles
                        // single-byte text only, not multi-byte UTF-8.
                        str += ((char)this.Data[i]).ToString();
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Unlike AsString, this decodes through a StreamReader and does not stop at a zero byte.
        /// </summary>
        private static string BytesToStringConverted(byte[] bytes)
        {
            using var stream = new MemoryStream(bytes);
            using var streamReader = new StreamReader(stream);
            return streamReader.ReadToEnd();
        }
    }

}

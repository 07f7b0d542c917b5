/*
 * Opens an existing file for reading and writing, finds every occurrence of a string's encoded
 * bytes and overwrites bytes at a chosen offset. SearchForString rewinds to the start and calls
 * SearchNextString repeatedly. That method scans forward from the stream's current position in
 * chunks of BufferLength bytes and leaves the position just past each match. WriteString writes
 * UTF-16 bytes whatever the Encoding property holds and flushes at once. The file stays open until
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mireto.DP.Ide.Protection.Common;

namespace Mireto.DP.Ide.Protection.Stamper
{
    public class FileBinaryStamper : IDisposable
    {
        public Encoding Encoding { get; set; }

        readonly FileStream m_fileStream;

        public long BufferLength { get; set; }

        public FileInfo File { get; private set; }

        public FileBinaryStamper(string fileName)
        {
            Encoding = Encoding.Unicode;

            File = new FileInfo(fileName);

            // FileMode.Open requires the file to exist, and the stream is held open for the
            // object's whole lifetime.
            m_fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
            BufferLength = 512;
        }

        public List<ByteRange> SearchForString(string str)
        {
            m_fileStream.Position = 0;

            var searchedRanges = new List<ByteRange>();
            // Each call resumes where the previous match left the stream; a null result ends the
            // collection.
            for (var searchedRange = SearchNextString(str); searchedRange != null; searchedRange = SearchNextString(str))
            {
                searchedRanges.Add(searchedRange);
            }

            return searchedRanges;
        }

        private ByteRange SearchNextString(string str)
        {
            ByteRange readByteRange = null;
            
            var strBytes = Encoding.GetBytes(str);
            var buffer = new byte[BufferLength];
            var strEqIndex = 0;
            var initialPosition = m_fileStream.Position;
            var position = initialPosition;
            long bufferPosition = 0;
            while (position < m_fileStream.Length)
            {
                // A chunk is read for the first byte and whenever the previous chunk is used up.
                if (bufferPosition >= buffer.Length || position == initialPosition)
                {
                    bufferPosition = 0;
                    if (m_fileStream.Read(buffer, 0, buffer.Length) < 1)
                        return readByteRange;
                }

                var ch = buffer[bufferPosition];

                if (ch == strBytes[strEqIndex])
                {
                    strEqIndex++;
                    if (strEqIndex == strBytes.Length)
                    {
                        // position is the offset of the last matched byte, so the range starts one
                        // byte before the match: a 4-byte pattern at offsets 10 to 13 gives (9,
                        // 13).
                        readByteRange = new ByteRange(position - strBytes.Length, position);
                        // The stream has read the whole chunk: the next search resumes after the
                        // match, not after the chunk, so a second match in this chunk is found.
                        m_fileStream.Position = position + 1;
                        return readByteRange;
                    }
                }
                else
                {
                    strEqIndex = 0;
                }
                position++;
                bufferPosition++;
            }
            return readByteRange;
        }

        public ByteRange WriteString(long startIndex, string str)
        {
            var buff = Encoding.Unicode.GetBytes(str);

            // Writing begins one byte after startIndex, so passing a range start from
            // SearchForString lands on the match's first byte: a start of 9 writes from offset 10.
            m_fileStream.Seek(startIndex + 1, SeekOrigin.Begin);
            m_fileStream.Write(buff, 0, buff.Length);
            m_fileStream.Flush();

            return new ByteRange(startIndex, startIndex + buff.Length);
        }

        public void Dispose()
        {
            m_fileStream.Close();
        }
    }
}

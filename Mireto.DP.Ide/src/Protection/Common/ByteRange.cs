/*
 * Holds a pair of long indices with a derived Length that is never negative: 4 to 10 gives 6, and
 * 10 to 4 gives 0. The default constructor sets both ends to -1, which gives a length of 0.
 */
namespace Mireto.DP.Ide.Protection.Common
{
    public class ByteRange
    {
        public long StartIndex { get; set; }

        public long EndIndex { get; set; }

        public long Length
        {
            get
            {
                var length = EndIndex - StartIndex;
                return length >= 0 ? length : 0;
            }
        }

        public ByteRange()
        {
            StartIndex = -1;
            EndIndex = -1;
        }

        public ByteRange(long startIndex, long endIndex)
        {
            StartIndex = startIndex;
            EndIndex = endIndex;
        }
    }
}

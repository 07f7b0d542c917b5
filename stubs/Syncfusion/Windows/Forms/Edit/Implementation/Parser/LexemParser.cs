// Stand-in for Syncfusion's Edit lexem parser: splits lines of text into the comments, quoted
// strings and keywords of the current configured language.
using System.Collections;
using System.Collections.Generic;
using Syncfusion.Windows.Forms.Edit.Implementation.Config;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit.Implementation.Parser
{
    /// <summary>
    /// Only line comments, block comments, quotes and whole-word keywords are recognised; the
    /// sub-lexems, regular-expression lexems and other lexem kinds that Syncfusion's parser reads
    /// from its configuration take no part in this stub.
    /// </summary>
    public class LexemParser
    {
        internal LexemParser()
        {
            Language = new ConfigLanguage("None");
        }

        /// <summary>The current language (an IConfigLanguage).</summary>
        public ConfigLanguage Formats
        {
            get { return Language; }
        }

        internal ConfigLanguage Language { get; set; }

        internal bool HasRules
        {
            get { return Language.LineComments.Count + Language.BlockComments.Count + Language.Quotes.Count + Language.Keywords.Count > 0; }
        }

        /// <summary>
        /// Lexems of one line. blockComment is the index of the block comment still open at the
        /// line's start (-1 for none) and on return the one open at its end.
        /// </summary>
        internal List<Lexem> ParseLine(string line, ref int blockComment)
        {
            var lexems = new List<Lexem>();
            var lang = Language;
            var blockBegins = lang.BlockComments.ConvertAll(b => b.Item1);
            var lineComments = lang.LineComments.ConvertAll(c => c.Key);
            var quotes = lang.Quotes.ConvertAll(q => q.Key);
            int i = 0;
            while (i < line.Length)
            {
                int start = i;
                if (blockComment < 0)
                {
                    blockComment = StartsAt(line, i, blockBegins);
                    if (blockComment >= 0)
                        i += blockBegins[blockComment].Length;
                }
                if (blockComment >= 0)
                {
                    var block = lang.BlockComments[blockComment];
                    int end = line.IndexOf(block.Item2, i, System.StringComparison.Ordinal);
                    int stop = end < 0 ? line.Length : end + block.Item2.Length;
                    lexems.Add(new Lexem(start, stop - start, block.Item3, end < 0));
                    if (end >= 0)
                        blockComment = -1;
                    i = stop;
                    continue;
                }
                int found = StartsAt(line, i, lineComments);
                if (found >= 0)
                {
                    lexems.Add(new Lexem(i, line.Length - i, lang.LineComments[found].Value, true));
                    break;
                }
                found = StartsAt(line, i, quotes);
                if (found >= 0)
                {
                    string quote = lang.Quotes[found].Key;
                    int end = line.IndexOf(quote, i + quote.Length, System.StringComparison.Ordinal);
                    int stop = end < 0 ? line.Length : end + quote.Length;
                    lexems.Add(new Lexem(i, stop - i, lang.Quotes[found].Value, end < 0));
                    i = stop;
                    continue;
                }
                if (IsWordChar(line[i]))
                {
                    while (i < line.Length && IsWordChar(line[i]))
                        i++;
                    ConfigFormat format;
                    if (lang.Keywords.TryGetValue(line.Substring(start, i - start), out format))
                        lexems.Add(new Lexem(start, i - start, format, false));
                    continue;
                }
                i++;
            }
            return lexems;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$';
        }

        private static int StartsAt(string line, int index, List<string> markers)
        {
            for (int n = 0; n < markers.Count; n++)
            {
                if (!string.IsNullOrEmpty(markers[n]) && string.CompareOrdinal(line, index, markers[n], 0, markers[n].Length) == 0)
                    return n;
            }
            return -1;
        }
    }

    /// <summary>One lexem of a line; it is also its own stack entry.</summary>
    public class Lexem : ILexem, IStackData
    {
        internal Lexem(int start, int length, ConfigFormat format, bool openEnd)
        {
            Start = start;
            Length = length;
            Format = format;
            OpenEnd = openEnd;
        }

        internal int Start { get; private set; }
        internal int Length { get; private set; }
        internal ConfigFormat Format { get; private set; }

        /// <summary>Runs to the line's end without a closing mark (comments, unclosed strings).</summary>
        internal bool OpenEnd { get; private set; }

        public ILexemConfig Config
        {
            get { return Format; }
        }

        ILexem IStackData.Lexem
        {
            get { return this; }
        }
    }

    /// <summary>A line of text with its lexems, as EditControl.GetLine returns it.</summary>
    public class LexemLine
    {
        private readonly List<Lexem> m_lexems;

        internal LexemLine(List<Lexem> lexems)
        {
            m_lexems = lexems;
        }

        /// <summary>The lexems the caret stands inside at this 1-based column.</summary>
        public IList GetStackByColumn(int column)
        {
            int caret = column - 1;
            var stack = new ArrayList();
            foreach (var lexem in m_lexems)
            {
                int end = lexem.Start + lexem.Length;
                if (lexem.Start < caret && (caret < end || (caret == end && lexem.OpenEnd)))
                    stack.Add(lexem);
            }
            return stack;
        }
    }
}

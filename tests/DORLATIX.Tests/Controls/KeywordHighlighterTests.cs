/*
 * Runs KeywordExpressionHighlighter over an in-memory Document and checks the coloured tokens it
 * applies. The document types here implement only what the highlighter uses: the length, the
 * range, a regex-based FindAll and the token sink. The test checks keyword, plain and string
 * colours, whole-word matching and that duplicate keywords add no extra token.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;
using DORLATIX.Controls.DevX.Dialogs;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class KeywordHighlighterTests
    {
        /// <summary>A plain-text document; like a rich-edit document it ends with a paragraph mark.</summary>
        class TextDocument : Document
        {
            private readonly string text;

            public TextDocument(string text) => this.text = text;

            public List<SyntaxHighlightToken> Applied { get; private set; }

            public int Length => text.Length + 1;

            public DocumentRange Range => new Span(0, Length);

            public DocumentRange[] FindAll(string find, SearchOptions options)
            {
                string pattern = (options & SearchOptions.WholeWord) != 0 ? @"\b" + Regex.Escape(find) + @"\b" : Regex.Escape(find);
                var regexOptions = (options & SearchOptions.CaseSensitive) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase;
                return Regex.Matches(text, pattern, regexOptions).Cast<Match>().Select(m => (DocumentRange)new Span(m.Index, m.Length)).ToArray();
            }

            public void ApplySyntaxHighlight(List<SyntaxHighlightToken> tokens) => Applied = tokens;
        }

        /// <summary>
        /// A range built from a start and a length; End is start + length.
        /// </summary>
        class Span : DocumentRange
        {
            public Span(int start, int length)
            {
                Start = new Position(start);
                End = new Position(start + length);
                Length = length;
            }

            public DocumentPosition Start { get; }
            public DocumentPosition End { get; }
            public int Length { get; }
        }

        class Position : DocumentPosition
        {
            private readonly int value;
            public Position(int value) => this.value = value;
            public int ToInt() => value;
        }

        [Fact]
        public void KeywordsOutsideStringsAreColouredAndTheRestIsPlain()
        {
            var document = new TextDocument("if speed > 3 and \"if and\" or ifx");
            // "if" is listed twice, yet only one token is expected at 0.
            new KeywordExpressionHighlighter(document, new[] { "if", "and", "if" }).Execute();

            // Keywords inside the quoted string and "ifx" (not a whole word) stay uncoloured.
            var tokens = document.Applied.Select(t => (t.Start, t.Length, t.Properties.ForeColor.Value)).ToArray();
            // Plain runs leave out the spaces around keywords and strings: "speed > 3" is 3 to 11,
            // and "or ifx" ends at 31, before the paragraph mark at 32. The quoted string, 17 to
            // 24, includes its quotes.
            Assert.Equal(new[]
            {
                (0, 2, Color.Blue), (3, 9, Color.Black), (13, 3, Color.Blue), (17, 8, Color.DarkRed), (26, 6, Color.Black),
            }, tokens);
        }
    }
}

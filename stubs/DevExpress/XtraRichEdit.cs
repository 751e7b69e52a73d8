// Stand-in for the DevExpress UI library (not served here): the rich-edit document API a syntax highlighter works on.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraRichEdit.Services
{
    /// <summary>Colours a document's text.</summary>
    public interface ISyntaxHighlightService
    {
        void Execute();

        void ForceExecute();
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    [Flags]
    public enum SearchOptions
    {
        None = 0,
        CaseSensitive = 1,
        WholeWord = 2,
    }

    public interface DocumentPosition
    {
        int ToInt();
    }

    public interface DocumentRange
    {
        DocumentPosition Start { get; }

        DocumentPosition End { get; }

        int Length { get; }
    }

    public interface SubDocument
    {
        DocumentRange Range { get; }

        int Length { get; }

        DocumentRange[] FindAll(string text, SearchOptions options);
    }

    public interface Document : SubDocument
    {
        /// <summary>Shows the tokens' colours over the document's text.</summary>
        void ApplySyntaxHighlight(List<SyntaxHighlightToken> tokens);
    }

    public class SyntaxHighlightProperties
    {
        public Color? ForeColor { get; set; }
    }

    /// <summary>A span of text (Start, and End just past it) and the look it gets.</summary>
    public class SyntaxHighlightToken
    {
        public SyntaxHighlightToken(int start, int length, SyntaxHighlightProperties properties)
        {
            Start = start;
            Length = length;
            Properties = properties;
        }

        public int Start { get; }

        public int Length { get; }

        public int End => Start + Length;

        public SyntaxHighlightProperties Properties { get; }
    }
}

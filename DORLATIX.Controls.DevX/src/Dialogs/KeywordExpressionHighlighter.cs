/*
 * Colours a rich-edit document's text as an expression: each span between paired double quotes
 * becomes a string token, whole-word case-sensitive keyword matches outside those spans become
 * keyword tokens, and the gaps between become plain-text tokens. Execute drives the work:
 * ParseTokens gathers string tokens, then keyword tokens, sorts them by start and fills gaps
 * through AddPlainTextTokens. Execute then drops tokens outside the document bounds or overlapping
 * another token and applies the rest. Each call rebuilds the tokens from the document's current
 * text.
 */
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraRichEdit.Services;

using SyntaxHighlightToken = DevExpress.XtraRichEdit.API.Native.SyntaxHighlightToken;
using DocumentRange = DevExpress.XtraRichEdit.API.Native.DocumentRange;
using Document = DevExpress.XtraRichEdit.API.Native.Document;
using SubDocument = DevExpress.XtraRichEdit.API.Native.SubDocument;
using SyntaxHighlightProperties = DevExpress.XtraRichEdit.API.Native.SyntaxHighlightProperties;
using SearchOptions = DevExpress.XtraRichEdit.API.Native.SearchOptions;

namespace DORLATIX.Controls.DevX.Dialogs
{
   public class KeywordExpressionHighlighter : ISyntaxHighlightService
   {
      public List<string> keywords;
      public string[] tables;
      readonly Document document;

      private SyntaxHighlightProperties defaultSettings = new SyntaxHighlightProperties() { ForeColor = Color.Black };
      private SyntaxHighlightProperties keywordSettings = new SyntaxHighlightProperties() { ForeColor = Color.Blue };
      private SyntaxHighlightProperties tableSettings = new SyntaxHighlightProperties() { ForeColor = Color.OliveDrab };
      private SyntaxHighlightProperties stringSettings = new SyntaxHighlightProperties() { ForeColor = Color.DarkRed };

      public KeywordExpressionHighlighter(Document document, string[] keywords)
      {
         // Longest keywords come first, so when a shorter keyword is a whole word inside a longer
         // match, the longer one is added first and the shorter one is rejected by
         // IsRangeInTokens.
         this.keywords = keywords.OrderByDescending(kw => kw.Length).Distinct().ToList();
         this.document = document;
      }



      private List<SyntaxHighlightToken> ParseTokens()
      {
         List<SyntaxHighlightToken> tokens = new List<SyntaxHighlightToken>();

         DocumentRange[] found = null;

         found = document.FindAll("\"", SearchOptions.None);

         // Quotes pair in document order, first with second and third with fourth; with an odd
         // count the last quote stays unpaired. Each token runs from the opening quote through the
         // closing one, so quotes at 4 and 9 give start 4, length 6.
         for (int i = 0; i < found.Length / 2; i++)
         {
            tokens.Add(new SyntaxHighlightToken(found[i * 2].Start.ToInt(),
                                                found[i * 2 + 1].Start.ToInt() - found[i * 2].Start.ToInt() + 1,
                                                stringSettings));
         }


         for (int i = 0; i < keywords.Count; i++)
         {
            found = document.FindAll(keywords[i], SearchOptions.CaseSensitive | SearchOptions.WholeWord);

            for (int j = 0; j < found.Length; j++)
            {
               // String tokens are added before any keyword, so keywords inside quoted text are
               // skipped, as are matches overlapping an earlier, longer keyword.
               if (!IsRangeInTokens(found[j], tokens))
               {
                  tokens.Add(new SyntaxHighlightToken(found[j].Start.ToInt(), found[j].Length, keywordSettings));
               }
            }
         }

         // AddPlainTextTokens walks the tokens in position order, so this sort must come first.
         tokens.Sort(new SyntaxHighlightTokenComparer());

         AddPlainTextTokens(tokens);

         return tokens;
      }

      private void AddPlainTextTokens(List<SyntaxHighlightToken> tokens)
      {
         List<SyntaxHighlightToken> plainTextTokens = new List<SyntaxHighlightToken>();

         // Starting at -1 makes the first gap begin at position 0. For example, a previous End of
         // 10 and a next Start of 15 give start 11, end 14 and length 3; a gap where end minus
         // start is zero or less adds nothing.
         int prevEnd = -1;

         foreach (var token in tokens)
         {
            int start = prevEnd + 1;
            int end = token.Start - 1;
            prevEnd = token.End;

            if (end - start > 0)
            {
               plainTextTokens.Add(new SyntaxHighlightToken(start, end - start, defaultSettings));
            }
         }

         {
            int from = prevEnd + 1;
            // The trailing plain-text token runs from just past the last token up to one before
            // the document range's end.
            int length = ((SubDocument)document).Range.End.ToInt() - from - 1;

            if (length > 0)
            {
               SyntaxHighlightToken plainText = new SyntaxHighlightToken(from, length, defaultSettings);
               plainTextTokens.Add(plainText);
            }

            // The combined list is sorted again because the gap tokens were appended after the
            // existing tokens.
            tokens.AddRange(plainTextTokens);
            tokens.Sort(new SyntaxHighlightTokenComparer());
         }
      }

      private bool ValidateToken(SyntaxHighlightToken token)
      {
         // A token passes when it starts at 0 or later and ends before the document's length.
         return token.Start >= 0 && token.End > 0 &&
                token.End < ((SubDocument)document).Length;
      }

      private bool IsRangeInTokens(DocumentRange range, List<SyntaxHighlightToken> tokens)
      {
         return tokens.Any(t => IsIntersect(range, t));
      }

      /// <summary>
      /// Returns true when the range's first or last position lies in the token's half-open span
      /// from Start up to End.
      /// </summary>
      private bool IsIntersect(DocumentRange range, SyntaxHighlightToken token)
      {
         int rangeStart = range.Start.ToInt();
         if (rangeStart >= token.Start && rangeStart < token.End)
         {
            return true;
         }

         int rangeEnd = range.End.ToInt() - 1;
         if (rangeEnd >= token.Start && rangeEnd < token.End)
         {
            return true;
         }

         return false;
      }

      private bool IsIntersect(SyntaxHighlightToken range, SyntaxHighlightToken token)
      {
         int rangeStart = range.Start;
         if (rangeStart >= token.Start && rangeStart < token.End)
         {
            return true;
         }

         int rangeEnd = range.End - 1;
         if (rangeEnd >= token.Start && rangeEnd < token.End)
         {
            return true;
         }

         return false;
      }



      public void ForceExecute()
      {
         this.Execute();
      }

      public void Execute()
      {
         List<SyntaxHighlightToken> allTokens = ParseTokens();

         allTokens = allTokens.Where(t => ValidateToken(t)).ToList();

         List<SyntaxHighlightToken> overlayTokens = new List<SyntaxHighlightToken>();

         foreach (var token in allTokens)
         {
            // A token is kept only when neither its first nor its last position falls inside any
            // other token, so a token with an endpoint inside another is left out of the applied
            // list.
            bool anyIntersect = allTokens.Any(t => t != token && IsIntersect(token, t));

            if (!anyIntersect) if (ValidateToken(token))
               {
                  overlayTokens.Add(token);
               }
         }

         document.ApplySyntaxHighlight(overlayTokens);
      }
   }

   public class SyntaxHighlightTokenComparer : IComparer<SyntaxHighlightToken>
   {
      public int Compare(SyntaxHighlightToken x, SyntaxHighlightToken y)
      {
         // Orders tokens by ascending Start; equal starts compare as equal.
         return x.Start - y.Start;
      }
   }
}

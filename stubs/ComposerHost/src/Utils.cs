// Stand-in for the presentation composer host's Shared.Utils: its logger, and the rich text box
// with RTF insertion (ExRichTextBox) it ships. Only what add-ins call.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Shared.Utils
{
    public static class StandardLogger
    {
        public static void LogVerbose(string message, string category)
        {
            Trace.WriteLine(message, category);
        }

        public static void LogError(string message, Exception e, string category)
        {
            Trace.WriteLine(message + e, category);
        }
    }

    public enum RtfColor { Black, White }

    /// <summary>
    /// A RichTextBox that inserts plain text as RTF in its font, text and highlight colour.
    /// </summary>
    public class ExRichTextBox : RichTextBox
    {
        public RtfColor HiglightColor { get; set; }

        public void InsertTextAsRtf(string text)
        {
            Font font = SelectionFont ?? Font;
            Color fore = SelectionColor, back = Color.FromName(HiglightColor.ToString());
            StringBuilder rtf = new StringBuilder();
            rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0 ").Append(font.Name).Append(";}}");
            rtf.AppendFormat(@"{{\colortbl ;\red{0}\green{1}\blue{2};\red{3}\green{4}\blue{5};}}", fore.R, fore.G, fore.B, back.R, back.G, back.B);
            rtf.AppendFormat(@"\cf1\highlight2\f0\fs{0} ", (int)Math.Round(font.SizeInPoints * 2));
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c > 127)
                    rtf.Append(@"\u").Append((short)c).Append('?');
                else
                    rtf.Append(c);
            }
            SelectedRtf = rtf.Append('}').ToString();
        }
    }
}

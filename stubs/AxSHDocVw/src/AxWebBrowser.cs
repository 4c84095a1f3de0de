// Stand-in for the Internet Explorer WebBrowser ActiveX (AxSHDocVw.AxWebBrowser): a plain WinForms
// control that renders a local HTML page as text: the title large, the body's text below it, centred.
// Paths are read as Windows reads them ('\' and '/' both separate folders).
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class AxWebBrowser : Control, ISupportInitialize
    {
        string title = "";
        string body = "";

        public AxWebBrowser()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        /// <summary>the control's saved ActiveX state; the stand-in keeps it and needs none</summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Navigate(string url, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
        {
            string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            if (!File.Exists(path))
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            string html = File.Exists(path) ? File.ReadAllText(path) : "<title>Page not found</title>" + WebUtility.HtmlEncode(url);

            Match match = Regex.Match(html, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            title = match.Success ? Text(match.Groups[1].Value) : "";
            string content = Regex.Replace(html, "<(head|script|style)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            content = Regex.Replace(content, "<(br|p|div|h[1-6]|li|tr)[^>]*>", "\n", RegexOptions.IgnoreCase);
            body = Text(content);
            Invalidate();
        }

        // the text of an HTML fragment: tags dropped, entities decoded, runs of blanks joined
        static string Text(string html)
        {
            string text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
            text = Regex.Replace(text, "[ \t\r]+", " ");
            return Regex.Replace(text, " ?\n[ \n]*", "\n").Trim();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            using (Font titleFont = new Font(Font.FontFamily, Font.Size * 2.5f, FontStyle.Bold))
            {
                Rectangle upper = new Rectangle(0, 0, Width, Height / 2);
                Rectangle lower = new Rectangle(0, Height / 2, Width, Height / 2);
                e.Graphics.DrawString(title, titleFont, Brushes.Black, upper, format);
                format.LineAlignment = StringAlignment.Near;
                e.Graphics.DrawString(body, Font, Brushes.Black, lower, format);
            }
        }
    }
}

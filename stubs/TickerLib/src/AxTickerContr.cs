// Stand-in for the "Ticker" ActiveX control as wrapped by AxTickerLib.AxTickerContr: a plain
// WinForms control that scrolls the text of an RTF file over its back colour.
using System;
using System.Drawing;
using System.Windows.Forms;
using TickerLib;

namespace AxTickerLib
{
    public class AxTickerContr : Control
    {
        static readonly int[] Steps = { 1, 2, 3, 5, 8 };    // pixels per tick, SPEED_SLOWEST..SPEED_FASTEST

        readonly Timer timer = new Timer { Interval = 40 };
        string fileName;
        string text = "";
        Font textFont;
        Color textColor = Color.Black;
        SizeF textSize;
        int offset;                                         // pixels scrolled in this pass

        public AxTickerContr()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            timer.Tick += delegate { Step(); };
        }

        /// <summary>the RTF file whose text is shown, in its first run's font and colour</summary>
        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value;
                using (RichTextBox box = new RichTextBox())
                {
                    box.LoadFile(value, RichTextBoxStreamType.RichText);
                    text = box.Text.Trim();
                    box.Select(0, Math.Min(1, box.TextLength));
                    textFont = new Font(box.SelectionFont ?? Font, (box.SelectionFont ?? Font).Style);
                    textColor = box.SelectionColor;
                }
                offset = 0;
                Invalidate();
            }
        }

        public DIRECTION DIRECTION { get; set; }
        public SPEED SPEED { get; set; }
        public VALIGN VerticalAlign { get; set; }
        public bool Repeatable { get; set; }

        /// <summary>ARGB; alpha 0 is transparent</summary>
        public int TickerBackColor
        {
            get { return BackColor.ToArgb(); }
            set { BackColor = Color.FromArgb(value); }
        }

        public int PaddingLeft { get { return Padding.Left; } set { Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); } }
        public int PaddingTop { get { return Padding.Top; } set { Padding = new Padding(Padding.Left, value, Padding.Right, Padding.Bottom); } }
        public int PaddingRight { get { return Padding.Right; } set { Padding = new Padding(Padding.Left, Padding.Top, value, Padding.Bottom); } }
        public int PaddingBottom { get { return Padding.Bottom; } set { Padding = new Padding(Padding.Left, Padding.Top, Padding.Right, value); } }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        /// <summary>
        /// one still frame with the text at the start of the area
        /// </summary>
        public Image GetThumbnail(int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(BackColor);
                Draw(g, Area(width, height), true);
            }
            return bitmap;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, Area(Width, Height), false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }

        bool Horizontal
        {
            get { return DIRECTION == DIRECTION.DIRECTION_RIGHTLEFT || DIRECTION == DIRECTION.DIRECTION_LEFTRIGHT; }
        }

        Rectangle Area(int width, int height)
        {
            return new Rectangle(Padding.Left, Padding.Top, width - Padding.Horizontal, height - Padding.Vertical);
        }

        void Draw(Graphics g, Rectangle area, bool still)
        {
            if (text.Length == 0 || area.Width <= 0 || area.Height <= 0)
                return;
            string shown = Horizontal ? text.Replace('\n', ' ') : text;
            textSize = Horizontal ? g.MeasureString(shown, textFont) : g.MeasureString(shown, textFont, area.Width);
            float x = area.Left, y = area.Top;
            if (Horizontal)
            {
                if (VerticalAlign == VALIGN.VALIGN_MIDDLE)
                    y += (area.Height - textSize.Height) / 2;
                else if (VerticalAlign == VALIGN.VALIGN_BOTTOM)
                    y = area.Bottom - textSize.Height;
            }
            if (!still)
            {
                switch (DIRECTION)
                {
                    case DIRECTION.DIRECTION_LEFTRIGHT: x = area.Left - textSize.Width + offset; break;
                    case DIRECTION.DIRECTION_TOPBOTTOM: y = area.Top - textSize.Height + offset; break;
                    case DIRECTION.DIRECTION_BOTTOMTOP: y = area.Bottom - offset; break;
                    default: x = area.Right - offset; break;
                }
            }
            g.SetClip(area);
            using (Brush brush = new SolidBrush(textColor))
            {
                if (Horizontal)
                    g.DrawString(shown, textFont, brush, x, y);
                else
                    g.DrawString(shown, textFont, brush, new RectangleF(x, y, area.Width, textSize.Height));
            }
        }

        /// <summary>
        /// moves the text on; a pass ends when it has crossed the whole area
        /// </summary>
        void Step()
        {
            Rectangle area = Area(Width, Height);
            offset += Steps[(int)SPEED];
            if (offset > (Horizontal ? area.Width + textSize.Width : area.Height + textSize.Height))
            {
                offset = 0;
                if (!Repeatable)
                    timer.Stop();
            }
            Invalidate();
        }
    }
}

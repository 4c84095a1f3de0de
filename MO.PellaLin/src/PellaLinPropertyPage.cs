using System;
using System.Drawing;
using System.Windows.Forms;
using Kernel.UI;

namespace MO.PellaLin
{
    //-----------------------------------------------------------------------
    /// <summary>
    /// PellaLinPropertyPage
    /// edits the ticker properties of the media object selected in the Properties Window
    /// </summary>
    public partial class PellaLinPropertyPage : PropertyPage
    //-----------------------------------------------------------------------
    {
        //-------------------------------------------------------------------
        #region Members

        TextObjectWrapper mTextObject;
        bool mUpdating;

        #endregion
        //-------------------------------------------------------------------

        //-------------------------------------------------------------------
        public PellaLinPropertyPage()
        //-------------------------------------------------------------------
        {
            InitializeComponent();
        }

        //-------------------------------------------------------------------
        #region protected methods

        //-------------------------------------------------------------------
        /// <summary>
        /// the Properties Window shows another media object
        /// </summary>
        protected override void OnMediaObjectChanged(EventArgs e)
        //-------------------------------------------------------------------
        {
            base.OnMediaObjectChanged(e);
            mTextObject = MediaObject == null ? null : new TextObjectWrapper(MediaObject);
            UpdateControls();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// lets the user choose a colour, Color.Empty when cancelled
        /// </summary>
        protected virtual Color ChooseColor(Color color)
        //-------------------------------------------------------------------
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = color;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    return dialog.Color;
                return Color.Empty;
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// lets the user choose a font, null when cancelled
        /// </summary>
        protected virtual Font ChooseFont(Font font)
        //-------------------------------------------------------------------
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.Font = font;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    return dialog.Font;
                return null;
            }
        }

        #endregion
        //-------------------------------------------------------------------
        #region private methods

        bool Editing
        {
            get { return !mUpdating && mTextObject != null; }
        }

        //-------------------------------------------------------------------
        void UpdateControls()
        //-------------------------------------------------------------------
        {
            if (mTextObject == null)
                return;
            mUpdating = true;
            try
            {
                cmbTextMode.SelectedIndex = (int)mTextObject.TextMode;
                cmbDirection.SelectedIndex = (int)mTextObject.Direction;
                numSlideTime.Value = Math.Min(mTextObject.SlideTime, numSlideTime.Maximum);
                cmbSpeed.SelectedIndex = (int)mTextObject.Speed;
                chkRepeat.Checked = mTextObject.Repeat;
                numGap.Value = Math.Min(mTextObject.Gap, numGap.Maximum);
                cmbVAlign.SelectedIndex = (int)mTextObject.VAlign;
                chkTransparent.Checked = mTextObject.Transparent;
                btnBckgrColor.BackColor = Color.FromArgb(255, mTextObject.BckgrColor);
                btnTxtColor.BackColor = Color.FromArgb(255, mTextObject.TxtColor);
                Font font = mTextObject.TxtFont;
                btnFont.Text = font.Name + ", " + Convert.ToInt32(font.SizeInPoints) + " pt";
            }
            finally
            {
                mUpdating = false;
            }
        }

        #endregion
        //-------------------------------------------------------------------
        #region event handler

        private void cmbTextMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Editing)
                mTextObject.TextMode = (TextObjectWrapper.TextModes)cmbTextMode.SelectedIndex;
        }

        private void cmbDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Editing)
                mTextObject.Direction = (TextObjectWrapper.TickerDirections)cmbDirection.SelectedIndex;
        }

        private void numSlideTime_ValueChanged(object sender, EventArgs e)
        {
            if (Editing)
                mTextObject.SlideTime = (int)numSlideTime.Value;
        }

        private void cmbSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Editing)
                mTextObject.Speed = (TextObjectWrapper.Speeds)cmbSpeed.SelectedIndex;
        }

        private void chkRepeat_CheckedChanged(object sender, EventArgs e)
        {
            if (Editing)
                mTextObject.Repeat = chkRepeat.Checked;
        }

        private void numGap_ValueChanged(object sender, EventArgs e)
        {
            if (Editing)
                mTextObject.Gap = (int)numGap.Value;
        }

        private void cmbVAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Editing)
                mTextObject.VAlign = (TextObjectWrapper.VAligns)cmbVAlign.SelectedIndex;
        }

        private void chkTransparent_CheckedChanged(object sender, EventArgs e)
        {
            if (Editing)
                mTextObject.Transparent = chkTransparent.Checked;
        }

        private void btnBckgrColor_Click(object sender, EventArgs e)
        {
            if (mTextObject == null)
                return;
            Color color = ChooseColor(Color.FromArgb(255, mTextObject.BckgrColor));
            if (!color.IsEmpty)
            {
                mTextObject.BckgrColor = color;
                UpdateControls();
            }
        }

        private void btnTxtColor_Click(object sender, EventArgs e)
        {
            if (mTextObject == null)
                return;
            Color color = ChooseColor(mTextObject.TxtColor);
            if (!color.IsEmpty)
            {
                mTextObject.TxtColor = color;
                UpdateControls();
            }
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            if (mTextObject == null)
                return;
            Font font = ChooseFont(mTextObject.TxtFont);
            if (font != null)
            {
                mTextObject.TxtFont = font;
                UpdateControls();
            }
        }

        #endregion
        //-------------------------------------------------------------------
    }
}

namespace MO.PellaLin
{
    partial class PellaLinPropertyPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTextMode = new System.Windows.Forms.Label();
            this.cmbTextMode = new System.Windows.Forms.ComboBox();
            this.lblDirection = new System.Windows.Forms.Label();
            this.cmbDirection = new System.Windows.Forms.ComboBox();
            this.lblSlideTime = new System.Windows.Forms.Label();
            this.numSlideTime = new System.Windows.Forms.NumericUpDown();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.cmbSpeed = new System.Windows.Forms.ComboBox();
            this.chkRepeat = new System.Windows.Forms.CheckBox();
            this.lblGap = new System.Windows.Forms.Label();
            this.numGap = new System.Windows.Forms.NumericUpDown();
            this.lblVAlign = new System.Windows.Forms.Label();
            this.cmbVAlign = new System.Windows.Forms.ComboBox();
            this.chkTransparent = new System.Windows.Forms.CheckBox();
            this.lblBckgrColor = new System.Windows.Forms.Label();
            this.btnBckgrColor = new System.Windows.Forms.Button();
            this.lblTxtColor = new System.Windows.Forms.Label();
            this.btnTxtColor = new System.Windows.Forms.Button();
            this.lblFont = new System.Windows.Forms.Label();
            this.btnFont = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numSlideTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGap)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTextMode
            // 
            this.lblTextMode.AutoSize = true;
            this.lblTextMode.Location = new System.Drawing.Point(3, 9);
            this.lblTextMode.Name = "lblTextMode";
            this.lblTextMode.TabIndex = 0;
            this.lblTextMode.Text = "Text mode:";
            // 
            // cmbTextMode
            // 
            this.cmbTextMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextMode.Items.AddRange(new object[] {
            "Ticker",
            "Sliding"});
            this.cmbTextMode.Location = new System.Drawing.Point(115, 6);
            this.cmbTextMode.Name = "cmbTextMode";
            this.cmbTextMode.Size = new System.Drawing.Size(212, 21);
            this.cmbTextMode.TabIndex = 1;
            this.cmbTextMode.SelectedIndexChanged += new System.EventHandler(this.cmbTextMode_SelectedIndexChanged);
            // 
            // lblDirection
            // 
            this.lblDirection.AutoSize = true;
            this.lblDirection.Location = new System.Drawing.Point(3, 36);
            this.lblDirection.Name = "lblDirection";
            this.lblDirection.TabIndex = 2;
            this.lblDirection.Text = "Direction:";
            // 
            // cmbDirection
            // 
            this.cmbDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDirection.Items.AddRange(new object[] {
            "Right to left",
            "Left to right",
            "Top to bottom",
            "Bottom to top"});
            this.cmbDirection.Location = new System.Drawing.Point(115, 33);
            this.cmbDirection.Name = "cmbDirection";
            this.cmbDirection.Size = new System.Drawing.Size(212, 21);
            this.cmbDirection.TabIndex = 3;
            this.cmbDirection.SelectedIndexChanged += new System.EventHandler(this.cmbDirection_SelectedIndexChanged);
            // 
            // lblSlideTime
            // 
            this.lblSlideTime.AutoSize = true;
            this.lblSlideTime.Location = new System.Drawing.Point(3, 63);
            this.lblSlideTime.Name = "lblSlideTime";
            this.lblSlideTime.TabIndex = 4;
            this.lblSlideTime.Text = "Slide time (s):";
            // 
            // numSlideTime
            // 
            this.numSlideTime.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numSlideTime.Location = new System.Drawing.Point(115, 60);
            this.numSlideTime.Name = "numSlideTime";
            this.numSlideTime.Size = new System.Drawing.Size(212, 21);
            this.numSlideTime.TabIndex = 5;
            this.numSlideTime.ValueChanged += new System.EventHandler(this.numSlideTime_ValueChanged);
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.Location = new System.Drawing.Point(3, 90);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.TabIndex = 6;
            this.lblSpeed.Text = "Speed:";
            // 
            // cmbSpeed
            // 
            this.cmbSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpeed.Items.AddRange(new object[] {
            "Slowest",
            "Slow",
            "Normal",
            "Fast",
            "Fastest"});
            this.cmbSpeed.Location = new System.Drawing.Point(115, 87);
            this.cmbSpeed.Name = "cmbSpeed";
            this.cmbSpeed.Size = new System.Drawing.Size(212, 21);
            this.cmbSpeed.TabIndex = 7;
            this.cmbSpeed.SelectedIndexChanged += new System.EventHandler(this.cmbSpeed_SelectedIndexChanged);
            // 
            // chkRepeat
            // 
            this.chkRepeat.Location = new System.Drawing.Point(3, 114);
            this.chkRepeat.Name = "chkRepeat";
            this.chkRepeat.Size = new System.Drawing.Size(120, 21);
            this.chkRepeat.TabIndex = 8;
            this.chkRepeat.Text = "Repeat";
            this.chkRepeat.UseVisualStyleBackColor = true;
            this.chkRepeat.CheckedChanged += new System.EventHandler(this.chkRepeat_CheckedChanged);
            // 
            // lblGap
            // 
            this.lblGap.AutoSize = true;
            this.lblGap.Location = new System.Drawing.Point(3, 144);
            this.lblGap.Name = "lblGap";
            this.lblGap.TabIndex = 9;
            this.lblGap.Text = "Gap:";
            // 
            // numGap
            // 
            this.numGap.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numGap.Location = new System.Drawing.Point(115, 141);
            this.numGap.Name = "numGap";
            this.numGap.Size = new System.Drawing.Size(212, 21);
            this.numGap.TabIndex = 10;
            this.numGap.ValueChanged += new System.EventHandler(this.numGap_ValueChanged);
            // 
            // lblVAlign
            // 
            this.lblVAlign.AutoSize = true;
            this.lblVAlign.Location = new System.Drawing.Point(3, 171);
            this.lblVAlign.Name = "lblVAlign";
            this.lblVAlign.TabIndex = 11;
            this.lblVAlign.Text = "Vertical alignment:";
            // 
            // cmbVAlign
            // 
            this.cmbVAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVAlign.Items.AddRange(new object[] {
            "Top",
            "Middle",
            "Bottom"});
            this.cmbVAlign.Location = new System.Drawing.Point(115, 168);
            this.cmbVAlign.Name = "cmbVAlign";
            this.cmbVAlign.Size = new System.Drawing.Size(212, 21);
            this.cmbVAlign.TabIndex = 12;
            this.cmbVAlign.SelectedIndexChanged += new System.EventHandler(this.cmbVAlign_SelectedIndexChanged);
            // 
            // chkTransparent
            // 
            this.chkTransparent.Location = new System.Drawing.Point(3, 195);
            this.chkTransparent.Name = "chkTransparent";
            this.chkTransparent.Size = new System.Drawing.Size(120, 21);
            this.chkTransparent.TabIndex = 13;
            this.chkTransparent.Text = "Transparent";
            this.chkTransparent.UseVisualStyleBackColor = true;
            this.chkTransparent.CheckedChanged += new System.EventHandler(this.chkTransparent_CheckedChanged);
            // 
            // lblBckgrColor
            // 
            this.lblBckgrColor.AutoSize = true;
            this.lblBckgrColor.Location = new System.Drawing.Point(3, 225);
            this.lblBckgrColor.Name = "lblBckgrColor";
            this.lblBckgrColor.TabIndex = 14;
            this.lblBckgrColor.Text = "Background colour:";
            // 
            // btnBckgrColor
            // 
            this.btnBckgrColor.Location = new System.Drawing.Point(115, 222);
            this.btnBckgrColor.Name = "btnBckgrColor";
            this.btnBckgrColor.Size = new System.Drawing.Size(212, 21);
            this.btnBckgrColor.TabIndex = 15;
            this.btnBckgrColor.Text = "";
            this.btnBckgrColor.Click += new System.EventHandler(this.btnBckgrColor_Click);
            // 
            // lblTxtColor
            // 
            this.lblTxtColor.AutoSize = true;
            this.lblTxtColor.Location = new System.Drawing.Point(3, 252);
            this.lblTxtColor.Name = "lblTxtColor";
            this.lblTxtColor.TabIndex = 16;
            this.lblTxtColor.Text = "Text colour:";
            // 
            // btnTxtColor
            // 
            this.btnTxtColor.Location = new System.Drawing.Point(115, 249);
            this.btnTxtColor.Name = "btnTxtColor";
            this.btnTxtColor.Size = new System.Drawing.Size(212, 21);
            this.btnTxtColor.TabIndex = 17;
            this.btnTxtColor.Text = "";
            this.btnTxtColor.Click += new System.EventHandler(this.btnTxtColor_Click);
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(3, 279);
            this.lblFont.Name = "lblFont";
            this.lblFont.TabIndex = 18;
            this.lblFont.Text = "Font:";
            // 
            // btnFont
            // 
            this.btnFont.Location = new System.Drawing.Point(115, 276);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(212, 21);
            this.btnFont.TabIndex = 19;
            this.btnFont.Text = "Arial, 16 pt";
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // PellaLinPropertyPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnFont);
            this.Controls.Add(this.lblFont);
            this.Controls.Add(this.btnTxtColor);
            this.Controls.Add(this.lblTxtColor);
            this.Controls.Add(this.btnBckgrColor);
            this.Controls.Add(this.lblBckgrColor);
            this.Controls.Add(this.chkTransparent);
            this.Controls.Add(this.cmbVAlign);
            this.Controls.Add(this.lblVAlign);
            this.Controls.Add(this.numGap);
            this.Controls.Add(this.lblGap);
            this.Controls.Add(this.chkRepeat);
            this.Controls.Add(this.cmbSpeed);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.numSlideTime);
            this.Controls.Add(this.lblSlideTime);
            this.Controls.Add(this.cmbDirection);
            this.Controls.Add(this.lblDirection);
            this.Controls.Add(this.cmbTextMode);
            this.Controls.Add(this.lblTextMode);
            this.Name = "PellaLinPropertyPage";
            this.Size = new System.Drawing.Size(330, 303);
            ((System.ComponentModel.ISupportInitialize)(this.numSlideTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGap)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTextMode;
        private System.Windows.Forms.ComboBox cmbTextMode;
        private System.Windows.Forms.Label lblDirection;
        private System.Windows.Forms.ComboBox cmbDirection;
        private System.Windows.Forms.Label lblSlideTime;
        private System.Windows.Forms.NumericUpDown numSlideTime;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.ComboBox cmbSpeed;
        private System.Windows.Forms.CheckBox chkRepeat;
        private System.Windows.Forms.Label lblGap;
        private System.Windows.Forms.NumericUpDown numGap;
        private System.Windows.Forms.Label lblVAlign;
        private System.Windows.Forms.ComboBox cmbVAlign;
        private System.Windows.Forms.CheckBox chkTransparent;
        private System.Windows.Forms.Label lblBckgrColor;
        private System.Windows.Forms.Button btnBckgrColor;
        private System.Windows.Forms.Label lblTxtColor;
        private System.Windows.Forms.Button btnTxtColor;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.Button btnFont;
    }
}

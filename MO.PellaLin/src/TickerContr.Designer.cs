namespace MO.PellaLin
{
    partial class TickerContr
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
            this.axTicker = new AxTickerLib.AxTickerContr();
            this.SuspendLayout();
            // 
            // axTicker
            // 
            this.axTicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axTicker.Location = new System.Drawing.Point(0, 0);
            this.axTicker.Name = "axTicker";
            this.axTicker.Size = new System.Drawing.Size(200, 50);
            this.axTicker.TabIndex = 0;
            // 
            // TickerContr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axTicker);
            this.Name = "TickerContr";
            this.Size = new System.Drawing.Size(200, 50);
            this.ResumeLayout(false);

        }

        #endregion

        public AxTickerLib.AxTickerContr axTicker;
    }
}

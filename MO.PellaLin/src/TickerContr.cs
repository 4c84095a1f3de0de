using System;
using System.Windows.Forms;

namespace MO.PellaLin
{
    //-----------------------------------------------------------------------
    /// <summary>
    /// TickerContr
    /// hosts the ticker control for thumbnails and the player
    /// </summary>
    public partial class TickerContr : UserControl
    //-----------------------------------------------------------------------
    {
        //-------------------------------------------------------------------
        public TickerContr()
        //-------------------------------------------------------------------
        {
            InitializeComponent();
        }
    }
}

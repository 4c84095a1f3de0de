// Stand-in for the enums of the "Ticker" ActiveX control's type library (TickerLib).
namespace TickerLib
{
    public enum DIRECTION { DIRECTION_RIGHTLEFT = 0, DIRECTION_LEFTRIGHT = 1, DIRECTION_TOPBOTTOM = 2, DIRECTION_BOTTOMTOP = 3 }

    public enum VALIGN { VALIGN_TOP = 0, VALIGN_MIDDLE = 1, VALIGN_BOTTOM = 2 }

    public enum SPEED { SPEED_SLOWEST = 0, SPEED_SLOW = 1, SPEED_NORMAL = 2, SPEED_FAST = 3, SPEED_FASTEST = 4 }
}

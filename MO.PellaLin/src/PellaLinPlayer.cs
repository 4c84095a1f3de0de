/*
 * Plays a ticker media object by hosting a ticker control inside the host's parent control.
 * Attach_Internal configures the control from the object's stored settings and its first satellite
 * file. UpdateBounds only records the target rectangle, and Play applies it before starting the
 * ticker. Stop halts the ticker, and Detach_Internal removes and disposes the control. Exceptions
 * from ticker calls in Attach_Internal, Play and Stop are logged rather than thrown, and the
 * player state changes only after the ticker call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using System.IO;
using AxTickerLib;
using TickerLib;
using Kernel.UI;
using Kernel.MO;
using Kernel.PresentationModel;
using Shared.Utils;

namespace MO.PellaLin
{
//--------------------------------------------------------------------------
/// <summary>
/// PellaLinPlayer
/// </summary>
public class PellaLinPlayer : BaseMediaTypePlayer
//--------------------------------------------------------------------------
{
    //---------------------------------------------------------------------
    #region local variables

    readonly TickerContr player = new TickerContr();
    FileSystemWatcher Watcher = new FileSystemWatcher();
    /// <summary>
    /// Holds the last rectangle passed to UpdateBounds. It reaches the control only when Play runs,
    /// so a bounds change during playback waits for the next Play.
    /// </summary>
    Rectangle PlayerBounds = new Rectangle();
    string PlayingText = "Test";

    /// <summary>
    /// Resolved on the first attach and kept for later attaches of this player.
    /// </summary>
    BaseAddin addin = null;
    
    #endregion
    //---------------------------------------------------------------------

    //---------------------------------------------------------------------
    #region properties

    public override Control PlayerControl
    {
        get
        { return player; }
    }

    #endregion
    //---------------------------------------------------------------------

    //---------------------------------------------------------------------
    #region methods
    
    #region public methods
    
    #endregion
    //---------------------------------------------------------------------
    #region protected methods

    //---------------------------------------------------------------------
    protected override void Attach_Internal()
    //---------------------------------------------------------------------
    {
        // Parenting happens before the try block, so it still takes effect when the configuration
        // below fails.
        player.Parent = this.ParentControl;
       
        try
        {
            if (addin == null)
                addin = MediaObjectManager.GetAddin(PellaLinAddin.PellaLinMediaType);

            TextObjectWrapper textObject = new TextObjectWrapper(this.mediaObject);
            // This is the same first satellite file that GetThumbnail reads. Here, however, the
            // vertical alignment follows the stored VAlign.
            player.axTicker.FileName = this.mediaObject.MediaFile.SatelliteFiles[0];
            player.axTicker.DIRECTION = (TickerLib.DIRECTION)(int)textObject.Direction;
            player.axTicker.Repeatable = false;
            player.axTicker.SPEED = (TickerLib.SPEED)(int)textObject.Speed;
            player.axTicker.TickerBackColor = textObject.BckgrColor.ToArgb();
            player.axTicker.VerticalAlign = (TickerLib.VALIGN)(int)textObject.VAlign;
           
            // Attached is reported only when every setting above succeeded. After an exception the
            // state is left as it was, and the error is only logged.
            DoStateChange(PlayerStates.Attached);
            
            StandardLogger.LogVerbose(
                "PellaLin player initialized, filename: " + player.axTicker.FileName, "Pelvalia MO");
        }
        catch (Exception e)
        {
            StandardLogger.LogError("PellaLin initialization threw exception: ", e, "Pelvalia MO");
        }
    }

    /// <summary>
    /// tells the player to render within these bounds
    /// </summary>
    public override void UpdateBounds(Rectangle rect)
    {
        PlayerBounds = rect;
    }

    //---------------------------------------------------------------------
    protected override void Detach_Internal()
    //---------------------------------------------------------------------
    {
        // When ParentControl is null the removal is skipped, but the control is still disposed.
        if (this.ParentControl != null)
        {
            this.ParentControl.Controls.Remove(player);
        }
        try
        {
            // Disposal errors are swallowed, so detaching always reaches the log line.
            player.Dispose();
        }
        catch (Exception) { }
        StandardLogger.LogVerbose("PellaLin player detached", "Pelvalia MO");
    }

    //---------------------------------------------------------------------
    public override void Play()
    //---------------------------------------------------------------------
    {
        // Bounds recorded by UpdateBounds are applied only here, before base.Play runs and the
        // ticker starts.
        player.Bounds = PlayerBounds;
        base.Play();
        try
        {
            player.axTicker.Start();
            DoStateChange(PlayerStates.Running);
        }
        catch (Exception e)
        {
            StandardLogger.LogError("PellaLin Play threw Exception", e, "Pelvalia MO");
        }
    }

    //---------------------------------------------------------------------
    public override void Stop()
    //---------------------------------------------------------------------
    {
        // base.Stop runs first, and the Stopped state follows only if the ticker stops without
        // throwing.
        base.Stop();
        try
        {
            player.axTicker.Stop();
            DoStateChange(PlayerStates.Stopped);
        }
        catch (Exception e)
        {
            StandardLogger.LogError("PellaLin Stop threw Exception", e, "Pelvalia MO");
        }
    }    
    
    #endregion
    //---------------------------------------------------------------------
    #region private methods
    
    #endregion
    //---------------------------------------------------------------------
    #region event handler
    
    #endregion
    //---------------------------------------------------------------------
    
    #endregion
    //---------------------------------------------------------------------
}
}

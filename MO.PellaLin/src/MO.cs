/*
 * Defines a ticker media type add-in and a wrapper that keeps the ticker's settings as strings in
 * a media object's property map. The add-in supplies the player, default timing and size, property
 * panes and a fixed data source, and on insertion has the wrapper write an RTF thumb file into the
 * project's folder for the object. The wrapper's getters parse stored strings and fall back to
 * defaults when a key is missing, unparsable or out of range. Its setters write invariant-culture
 * strings inside an undo/redo command and flag the change, and for visual settings they rebuild
 * the thumb file or reset the cached thumbnail. GetThumbnail and the player both load the object's
 * first satellite file into the ticker control.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Kernel;
using Kernel.MO;
using Kernel.UI;
using Kernel.PresentationModel;
using Kernel.UndoRedo;
using Shared.Utils;
using AxTickerLib;
using TickerLib;

namespace MO.PellaLin
{
    //-----------------------------------------------------------------------
    /// <summary>
    /// PellaLinAddin
    /// </summary>
    public class PellaLinAddin : BaseAddin
    //-----------------------------------------------------------------------
    {
        // publics

        //-------------------------------------------------------------------
        /// <summary>
        /// MediaType guid
        /// </summary>
        public static readonly Guid PellaLinMediaType = new Guid("{74EDD93A-BBFC-43a6-AD65-04FC81FA2E9B}");
        //-------------------------------------------------------------------
        /// <summary>
        /// addins displayname as is will be displayed in the mediacollection selection combobox
        /// </summary>
        public override string Caption
        {
            get { return Loc.AddinCaption; }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// name based identifier for the the mo used for logging
        /// </summary>
        public override string CaptionInLog
        {
            get { return "PellaLinAddin"; }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// image this mo is represented by, used in the mediacollection selection toolbox
        /// recommended size is 16 x 16 px
        /// </summary>
        public override Image Image
        {
            get { return MO.PellaLin.Properties.Resources.Text16; }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// image this mo is represented by, used in the main toolbox
        /// recommended size is 32 x 32 px
        /// </summary>
        public override Image ImageLarge
        {
            get { return MO.PellaLin.Properties.Resources.Text32; }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// identifies the media type (eg. Text, Picture, Clock)
        /// </summary>
        public override Guid MediaType
        {
            get { return PellaLinMediaType; }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// tooltip
        /// </summary>
        public override string ToolTip
        {
            get { return ""; }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// content version of the mo
        /// </summary>
        public override string Version
        {
            get { return "1.0"; }
        }

        /// <summary>
        /// Ticks content can be tested in the Preview Pane
        /// </summary>
        public bool Test
        {
            // Returns false. It is not an override, so it is only reached through this concrete
            // type.
            get { return false; }
        }
        //-------------------------------------------------------------------
        public override BaseMediaTypePlayer GetPlayer(MediaObject mediaObject, Control parentControl, Transformer transformer)
        //-------------------------------------------------------------------
        {
            // Each call creates a new player and attaches it before returning, so the caller
            // receives one already bound to the media object, host control and transformer.
            BaseMediaTypePlayer player = new PellaLinPlayer();
            player.Attach(mediaObject, parentControl, transformer);
            return player;         
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// creates the preview control
        /// </summary>
        public override Control CreatePreviewPane()
        //-------------------------------------------------------------------
        {
            // Returns null, so this media type creates no preview control.
            return null;
        }

        //-------------------------------------------------------------------
        public override void SetDefaults(MediaObject mediaObject)
        //-------------------------------------------------------------------
        {
            // New ticker objects run with infinite timing and start at 200 by 200. Aspect-ratio
            // protection is turned off, so they can be resized freely.
            mediaObject.MediaFile.TimingType = TimingType.Infinite;
            mediaObject.MediaFile.OriginalSize = new Size(200, 200);
            mediaObject.SetAspectRatioProtecton(false);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// creates all property panes for the Properties Window
        /// </summary>
        public override System.Collections.ObjectModel.Collection<Control> CreatePropertyPanes(MediaObject mediaObject)
        //-------------------------------------------------------------------
        {
            // Starts from the base class's panes, removes the first DataSourcePropertyPage found
            // and appends the ticker's own page at the end.
            System.Collections.ObjectModel.Collection<Control> list = base.CreatePropertyPanes(mediaObject);
            for(int i=0; i < list.Count; i++)
            {
                if (list[i] is DataSourcePropertyPage)
                {
                    list.RemoveAt(i);
                    // Breaking right after RemoveAt keeps the loop from continuing over the
                    // shifted list. Only one data source page is removed, even if several were
                    // present.
                    break;
                }
            }
            list.Add(new PellaLinPropertyPage());
            return list;
        }

        //-------------------------------------------------------------------
        public override void GetDataSource(DataSourceQueryArgs args)
        //-------------------------------------------------------------------
        {
            // Reports success with a fixed main source name and an emptied satellite list,
            // whatever the object holds.
            args.Result = AddinQueryResult.OK;
            args.MainSource = "Pelvalia ticker";
            args.SourceSatellites.Clear();            
        }

        //-------------------------------------------------------------------
        public override bool MediaObjectInserted(MediaObject mediaObject)
        //-------------------------------------------------------------------
        {
            // On insertion the wrapper creates or restyles the RTF thumb file, so GetThumbnail and
            // the player have a file to load. This method always returns true.
            TextObjectWrapper textObject = new TextObjectWrapper(mediaObject);
            textObject.SetThumbFile();
            return true;
        }

        /// <summary>
        /// renders a thumbnail of the ticker content
        /// </summary>
        public override Image GetThumbnail(MediaObject mediaObject, Size size)
        {
            // Uses the first satellite file as the RTF source. When that file is not on disk, the
            // base class's thumbnail is returned instead.
            string thumbFile = mediaObject.MediaFile.SatelliteFiles[0];
            if (!File.Exists(thumbFile))
                return base.GetThumbnail(mediaObject, size);

            TextObjectWrapper textobj = new TextObjectWrapper(mediaObject);
            // The requested size is replaced by the object's own size rounded to whole pixels, so
            // the ticker and the bitmap match the object's layout. For example, 200.4 by 199.6
            // becomes 200 by 200.
            size = Size.Round(mediaObject.Size);
            // A temporary ticker control renders the thumbnail and is disposed when the using
            // block ends. It shares nothing with a running player.
            using (TickerContr ticker = new TickerContr())
            {
                ticker.axTicker.FileName = thumbFile;
                // Enums are converted through their numeric value, so each TickerDirections member
                // maps to the DIRECTION value with the same number. Speed is converted the same
                // way below.
                ticker.axTicker.DIRECTION = (TickerLib.DIRECTION)(int)textobj.Direction;
                ticker.axTicker.PaddingBottom = ticker.axTicker.PaddingLeft = ticker.axTicker.PaddingRight = ticker.axTicker.PaddingTop = 0;

                // No repetition and a fixed middle vertical alignment are used here regardless of
                // the stored settings, together with the zero padding set above.
                ticker.axTicker.Repeatable = false;
                ticker.axTicker.VerticalAlign = TickerLib.VALIGN.VALIGN_MIDDLE;
                ticker.axTicker.SPEED = (TickerLib.SPEED)(int)textobj.Speed;
                // BckgrColor already clears the alpha byte when Transparent is set, so in that
                // case the ticker receives a colour with alpha 0.
                ticker.axTicker.TickerBackColor = textobj.BckgrColor.ToArgb();
                ticker.axTicker.Bounds = new Rectangle(0,0,size.Width,size.Height);
                ticker.axTicker.Show();

                try
                {
                    // A COM failure inside the ticker yields null rather than the base thumbnail.
                    // Other exceptions propagate to the caller.
                    return ticker.axTicker.GetThumbnail(size.Width, size.Height); 
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                   return null; 
                }
             }
        }

    }
    //-----------------------------------------------------------------------
    /// <summary>
    /// TextObjectWrapper
    /// allows access to rectangles and text media objects in a type safe
    /// way handles Undo and redo
    /// </summary>
    public class TextObjectWrapper
    //-----------------------------------------------------------------------
    {
        //-------------------------------------------------------------------
        #region Constants

        const string PropertyChange = "PropertyChange";
        /// <summary>
        /// Every setting lives as a string in MediaObject.Properties under its name constant. The
        /// paired default is used when the key is missing or fails to parse.
        /// </summary>
        const int IsPropertyChangeDefault = 0;

        const string TextModeName = "TextMode";
        const TextModes TextModeDefValue = TextModes.Sliding;

        const string DirectionName = "Direction";
        const TickerDirections DirectionDeafult = TickerDirections.RightLeft;

        const string SlideTimeName = "SlideTime";
        const int SlideTimeDefault = 60;

        const string SpeedName = "Speed";
        const Speeds SpeedDefault = Speeds.Normal;

        const string RepeatName = "Repeat";
        const bool RepeatDefault = false;

        const string GapName = "Gap";
        const int GapDefault = 20;

        const string VAlignName = "VAlign";
        const VAligns VAlignDeafult = VAligns.Middle;

        const string TransparentName = "Transparent";
        const bool TransparentDefault = false;

        const string BckgrColorName = "BckgrColor";
        /// <summary>
        /// Colour defaults are kept in the same Color.ToArgb integer form that the colour setters
        /// write.
        /// </summary>
        const int BckgrColorDefault = -16777216;

        const string TxtColorName = "TxtColor";
        const int TxtColorDefault = -1;

        const string TxtFontName = "TxtFontName";
        /// <summary>
        /// Font name and size are kept under two separate keys, and the size key holds whole
        /// points.
        /// </summary>
        const string TxtFontSizeName = "TxtFontSizeName";
        const string TxtFontDefault = "Arial";
        const int TxtFontSizeDefault = 16;
        
        #endregion
        //-------------------------------------------------------------------
        #region Members

        MediaObject mMediaObject;
        #endregion
        //-------------------------------------------------------------------
        string ThumbText = "Pelvalia text preview.";

        //-------------------------------------------------------------------
        #region Initialization & destruction
        //-------------------------------------------------------------------
        #endregion
        //-------------------------------------------------------------------

        //-------------------------------------------------------------------
        public TextObjectWrapper(MediaObject mediaObject)
        //-------------------------------------------------------------------
        {
            // The wrapper keeps no copy of any setting. Every read and write goes straight to the
            // wrapped object's property map, so several wrappers over one object see the same
            // values.
            this.mMediaObject = mediaObject;
        }

        //----------------------------------------------------------------------
        #region Properties
        //-------------------------------------------------------------------

        //-------------------------------------------------------------------
        /// <summary>
        /// the wrapped medaiobject
        /// </summary>
        public MediaObject MediaObject
        //-------------------------------------------------------------------
        {
            get { return this.mMediaObject; }
            set { this.mMediaObject = value; }

        }

        private string GetProperty(string name, string defValue)
        {
            string prop;
            if (!mMediaObject.Properties.TryGetValue(name, out prop))
            {
                return defValue;
            }
            return prop;
        }

        /// <summary>
        /// Returns defValue both for a missing key and for text that int.TryParse rejects, such as
        /// "abc" or "3.5". The parse uses the current culture's integer format.
        /// </summary>
        private int GetProperty(string name, int defValue)
        {
            int value;
            string stringValue;
            if (!mMediaObject.Properties.TryGetValue(name, out stringValue))
            {
                return defValue;
            }
            if (!int.TryParse(stringValue, out value))
            {
                return defValue;
            }
            return value;
        }

    
        //-------------------------------------------------------------------
        /// <summary>
        /// the wrapped objects bounds
        /// </summary>
        public System.Drawing.RectangleF Bounds
        //-------------------------------------------------------------------
        {
            get { return mMediaObject.Bounds; }
        }

        //------------------------------------------------------
        /// <summary>
        /// marks whether a property value of the object was modified
        /// </summary>
        public bool IsPropertyChange
        {
            get
            {
             // Only a stored 1 reads as true. A 0, a missing key or any other number reads as
             // false.
             int value = GetProperty(PropertyChange, IsPropertyChangeDefault);
                if (value==1)
                    return true;
                return false;
            }
            set
            {
                // Inside an already open command the flag is written as part of that command,
                // which is the case when the other setters set it. On its own, the write is
                // wrapped in an invisible command.
                if (UndoRedoManager.IsCommandStarted)
                {
                    mMediaObject.Properties[PropertyChange] = value ? "1" : "0";
                }
                else
                {
                    using (UndoRedoManager.StartInvisibleCommand())
                    {
                        mMediaObject.Properties[PropertyChange] = value ? "1" : "0";

                        UndoRedoManager.FinishCommand();
                    }
                }
            }
        }

        public TextModes TextMode
        {
            get
            {
                // Stored values outside Ticker..Sliding (0..1) read as Sliding; for example, a
                // stored 5 returns Sliding.
                int text_mode = GetProperty(TextModeName, (int)TextModeDefValue);
                if (text_mode >= (int)TextModes.Ticker && text_mode <= (int)TextModes.Sliding)
                    return (TextModes)text_mode;
                return TextModes.Sliding;
            }
            set
            {
                // This setter starts its own command only when none is open. Inside an existing
                // command it writes the mode and resets the thumbnail, but leaves IsPropertyChange
                // untouched.
                if (!UndoRedoManager.IsCommandStarted)
                {
                    using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeTextMode))
                    {
                        mMediaObject.Properties[TextModeName] = ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        IsPropertyChange = true;

                        ThumbnailManager.ResetThumbnail(mMediaObject);
                        UndoRedoManager.FinishCommand();
                    }
                }
                else
                {
                    mMediaObject.Properties[TextModeName] = ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    ThumbnailManager.ResetThumbnail(mMediaObject);
                }
            }
        }

        public TickerDirections Direction
        {
            get
            {
                // Values outside 0..3 fall back to RightLeft.
                int direction = GetProperty(DirectionName, (int)DirectionDeafult);
                if (direction >= (int)TickerDirections.RightLeft && direction <= (int)TickerDirections.BottomTop)
                    return (TickerDirections)direction;
                return TickerDirections.RightLeft;
            }
            set
            {
                // The nested IsPropertyChange write sees the command this setter started and
                // writes inside it rather than opening a command of its own.
                using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeDirection))
                {
                    mMediaObject.Properties[DirectionName] = ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    IsPropertyChange = true;
                    ThumbnailManager.ResetThumbnail(mMediaObject);
                    UndoRedoManager.FinishCommand();
                }
            }
        }

        public int SlideTime
        {
            get
            {
                // Negative stored values read as the default of 60.
                int sliding = GetProperty(SlideTimeName, SlideTimeDefault);
                if (sliding >= 0)
                    return sliding;
                return SlideTimeDefault;
            }
            set
            {
                // Writing is skipped when the value equals what the getter reports, so no command
                // is recorded for a no-op. A negative value such as -5 differs from the 60 the
                // getter reports, so it is stored, and then it reads back as 60.
                if (value != this.SlideTime)
                {
                    using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeSliding))
                    {
                        mMediaObject.Properties[SlideTimeName] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        IsPropertyChange = true;
                        UndoRedoManager.FinishCommand();
                    }
                }
            }
        }

        public Speeds Speed
        {
            get
            {
                // Only 0..4 (Slowest..Fastest) are accepted; anything else reads as Normal.
                int speed = GetProperty(SpeedName, (int)Speeds.Normal);
                if (speed >= (int)Speeds.Slowest && speed <= (int)Speeds.Fastest)
                    return (Speeds)speed;
                return Speeds.Normal;
            }
            set
            {
                using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeSpeed))
                {
                    mMediaObject.Properties[SpeedName] = ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    IsPropertyChange = true;
                    UndoRedoManager.FinishCommand();
                }
            }
        }

        public bool Repeat
        {
            get
            {
                // A missing key yields "False" from the default. The strings 1/True and 0/False
                // are matched exactly. Any other string goes to bool.Parse, which accepts other
                // casings such as "true" and throws FormatException on anything else.
                string repeat = GetProperty(RepeatName, RepeatDefault.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (repeat == "1" || repeat=="True")
                    return true;
                if (repeat == "0" || repeat == "False")
                    return false;
                return bool.Parse(repeat);
            }
            set
            {
                using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeRepeat))
                {
                    // Stored as "True" or "False" through bool.ToString, which the getter matches
                    // directly.
                    mMediaObject.Properties[RepeatName] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    IsPropertyChange = true;
                    UndoRedoManager.FinishCommand();
                }
            }
        }

        public int Gap
        {
            get
            {
                // Follows the same scheme as SlideTime: negatives read as the default of 20, and
                // the setter skips values equal to the current reading.
                int gap = GetProperty(GapName, GapDefault);
                if (gap >= 0)
                    return gap;
                return GapDefault;
            }
            set
            {
                if (value != this.Gap)
                {
                    using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeGap))
                    {
                        mMediaObject.Properties[GapName] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        IsPropertyChange = true;
                        UndoRedoManager.FinishCommand();
                    }
                }
            }
        }

        public VAligns VAlign
        {
            get
            {
                // Values outside Top..Bottom (0..2) read as Middle.
                int vAlign = GetProperty(VAlignName, (int)VAligns.Middle);
                if (vAlign >= (int)VAligns.Top && vAlign <= (int)VAligns.Bottom)
                    return (VAligns)vAlign;
                return VAligns.Middle;
            }
            set
            {
                using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeVerticalAlignment))
                {
                    mMediaObject.Properties[VAlignName] = ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    IsPropertyChange = true;
                    ThumbnailManager.ResetThumbnail(mMediaObject);
                    UndoRedoManager.FinishCommand();
                }
            }
        }

        //-------------------------------------------------------------------
        public bool Transparent
        //-------------------------------------------------------------------
        {
            get
            {
                // Parsed the same way as Repeat, and a missing key yields "False".
                string transparent = GetProperty(TransparentName, TransparentDefault.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (transparent == "1" || transparent == "True")                
                {
                 
                    return true;
                }
                if (transparent == "0" || transparent == "False")
                {
                    return false;
                }
                return bool.Parse(transparent);
            }
            set
            {

                using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeTransparency))
                {
                    mMediaObject.Properties[TransparentName] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    IsPropertyChange = true;
                    // Transparency changes what BckgrColor returns, so the thumbnail is reset here
                    // too.
                    ThumbnailManager.ResetThumbnail(mMediaObject);
                    UndoRedoManager.FinishCommand();
                }
            }
        }
        
         //-------------------------------------------------------------------
        public Color BckgrColor
        //-------------------------------------------------------------------
        {
            get {
                int bckgrColor = GetProperty(BckgrColorName, BckgrColorDefault);
                // With Transparent set, the alpha byte is cleared and the RGB part is kept. A
                // stored colour with alpha 255 comes back with alpha 0, so FromArgb yields a fully
                // transparent colour of the same hue.
                if (Transparent)
                    return Color.FromArgb(bckgrColor & 0x00FFFFFF);
                return Color.FromArgb(bckgrColor);
            }
            set
            {
                using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeBackground))
                {
                    // Stored as the signed ToArgb integer. Opaque colours therefore appear as
                    // negative numbers, which int.TryParse reads back unchanged.
                    mMediaObject.Properties[BckgrColorName] = value.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture);
                    IsPropertyChange = true;
                    // The property is written before SetThumbFile runs because SetThumbFile reads
                    // BckgrColor back from the map to style the RTF. The thumbnail reset then
                    // comes after the rebuilt file.
                    this.SetThumbFile();
                    ThumbnailManager.ResetThumbnail(mMediaObject);
                    UndoRedoManager.FinishCommand();
                }
            }
        }

        public Color TxtColor
        {
            get {
                int txtColor = GetProperty(TxtColorName, TxtColorDefault);
                // Unlike BckgrColor, no transparency masking applies to the text colour.
                return Color.FromArgb(txtColor);
            }
            set
            {
                using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeTextColor))
                {
                    mMediaObject.Properties[TxtColorName] = value.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture);
                    IsPropertyChange = true;
                    this.SetThumbFile();
                    ThumbnailManager.ResetThumbnail(mMediaObject);
                    UndoRedoManager.FinishCommand();
                }
            
            }
        }

        public Font TxtFont
        {
            get {
                // Builds a new Font on every read. The caller owns it and has to dispose it, as
                // SetThumbFile does.
                string ffName = GetProperty(TxtFontName, TxtFontDefault);
                int ffSize = GetProperty(TxtFontSizeName, TxtFontSizeDefault);
                return new Font(ffName, (float)ffSize, GraphicsUnit.Point);
            }
            set
            {
                using (UndoRedoManager.StartCommand(Loc.Cmd_ChangeFont))
                {
                    mMediaObject.Properties[TxtFontName] = value.Name;
                    // Fractional point sizes are rounded to a whole number with Convert.ToInt32's
                    // round-half-to-even, so 10.5 becomes 10 and 11.5 becomes 12. Style settings
                    // such as bold are not stored.
                    int ffHeight = Convert.ToInt32(value.SizeInPoints);
                    mMediaObject.Properties[TxtFontSizeName] = ffHeight.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    IsPropertyChange = true;
                    this.SetThumbFile();
                    ThumbnailManager.ResetThumbnail(mMediaObject);
                    UndoRedoManager.FinishCommand();
                }
            }
        }

        #endregion
        //-------------------------------------------------------------------

        /// <summary>
        /// creates the thumb file for the richTextBox
        /// </summary>
        public void SetThumbFile()
        {

            // The thumb file lives in the project folder joined with the media file's relative
            // folder. A missing folder is created through UndoRedoManager rather than through
            // Directory.
            string satelliteFolder = (Path.Combine(MediaObject.MediaFile.ParentProject.ProjectFolder, MediaObject.MediaFile.RelativeFolder));
                if (!Directory.Exists(satelliteFolder))
                {
                    UndoRedoManager.CreateDirectory(satelliteFolder);
                }
                // The file name embeds the media file Id in braces, giving thumb_ticker.{Id}.rtf.
                string thumbFile = Path.Combine(satelliteFolder, "thumb_ticker" + ".{" + MediaObject.MediaFile.Id + "}" + ".rtf");
                // Only the first call for an object seeds the file from the embedded RTF resource,
                // registers it with UndoRedoManager and adds it to SatelliteFiles. Later calls
                // therefore add no duplicate satellite entries.
                if (!File.Exists(thumbFile))
                {
                    System.IO.Stream thumbStream = GetType().Assembly.GetManifestResourceStream("MO.PellaLin.Text1.rtf");
                    byte[] ttbuffer = new byte[thumbStream.Length];
                    thumbStream.Read(ttbuffer, 0, (int)thumbStream.Length);
                    File.WriteAllBytes(thumbFile, ttbuffer);
                    UndoRedoManager.WatchNewFile(thumbFile);
                    MediaObject.MediaFile.SatelliteFiles.Add(thumbFile);
                }
                // Loading and then clearing replaces the file's text with the preview line below.
                // With default settings that line reads "Pelvalia text preview. FontName: Arial,
                // FontSize: 16".
                ExRichTextBox thumbBox = new ExRichTextBox();
                thumbBox.HideSelection = false;  //for screen
                thumbBox.HiglightColor = RtfColor.White;
                thumbBox.LoadFile(thumbFile, RichTextBoxStreamType.RichText);                     
                thumbBox.Clear();
                Font font = TxtFont;
                thumbBox.InsertTextAsRtf(ThumbText + " FontName: " + font.Name + ", FontSize: " + Convert.ToInt32(font.SizeInPoints).ToString());

                // SelectAll applies colour, font and background to the whole text at once, and
                // then the file is overwritten in place.
                thumbBox.SelectAll();
                thumbBox.SelectionColor = TxtColor;
                thumbBox.SelectionFont = font;
                thumbBox.SelectionBackColor=BckgrColor;
                thumbBox.SaveFile(thumbFile, RichTextBoxStreamType.RichText);
                // Both the text box and the Font from TxtFont are disposed here, since each call
                // creates new ones.
                thumbBox.Dispose();
                font.Dispose();
        }

        #region Enums
        /// <summary>
        /// These numeric values are what the properties store and what the ticker casts rely on.
        /// TickerDirections counts from 0 for RightLeft to 3 for BottomTop, and the getters' range
        /// checks use the first and last members.
        /// </summary>
        public enum Speeds { Slowest = 0, Slow = 1, Normal = 2, Fast = 3, Fastest = 4 };
        public enum VAligns { Top = 0, Middle = 1, Bottom = 2 };
        public enum TextModes {Ticker=0 ,Sliding=1};
        public enum TickerDirections { RightLeft = 0, LeftRight, TopBottom, BottomTop };
        #endregion
    }
}

// Stand-in for the presentation composer host (Kernel.MO): the add-in contract, the media
// type player base, the add-in registry and the data-source query. Only what add-ins call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Kernel.PresentationModel;
using Kernel.UI;

namespace Kernel.MO
{
    /// <summary>
    /// A media type add-in, found by the host as a subclass of this.
    /// </summary>
    public abstract class BaseAddin
    {
        public abstract string Caption { get; }
        public abstract string CaptionInLog { get; }
        public abstract Image Image { get; }
        public abstract Image ImageLarge { get; }
        public abstract Guid MediaType { get; }
        public abstract string ToolTip { get; }
        public abstract string Version { get; }

        public abstract BaseMediaTypePlayer GetPlayer(MediaObject mediaObject, Control parentControl, Transformer transformer);
        public abstract Control CreatePreviewPane();
        public abstract void SetDefaults(MediaObject mediaObject);
        public abstract void GetDataSource(DataSourceQueryArgs args);
        public abstract bool MediaObjectInserted(MediaObject mediaObject);

        /// <summary>
        /// the host's default panes for the Properties Window
        /// </summary>
        public virtual Collection<Control> CreatePropertyPanes(MediaObject mediaObject)
        {
            return new Collection<Control> { new DataSourcePropertyPage() };
        }

        /// <summary>
        /// generic thumbnail: the add-in's large image on grey
        /// </summary>
        public virtual Image GetThumbnail(MediaObject mediaObject, Size size)
        {
            Bitmap bitmap = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Gray);
                Image image = ImageLarge;
                if (image != null)
                    g.DrawImage(image, (bitmap.Width - image.Width) / 2, (bitmap.Height - image.Height) / 2);
            }
            return bitmap;
        }
    }

    public enum PlayerStates { Detached, Attached, Running, Stopped }

    /// <summary>
    /// Plays one media object inside a control of the host's preview or player.
    /// </summary>
    public abstract class BaseMediaTypePlayer
    {
        protected MediaObject mediaObject;
        Control parentControl;
        Transformer transformer;
        PlayerStates state;

        /// <summary>raised on each DoStateChange</summary>
        public event EventHandler StateChanged;

        public abstract Control PlayerControl { get; }
        public Control ParentControl { get { return parentControl; } }
        public PlayerStates State { get { return state; } }

        public void Attach(MediaObject mediaObject, Control parentControl, Transformer transformer)
        {
            this.mediaObject = mediaObject;
            this.parentControl = parentControl;
            this.transformer = transformer;
            Attach_Internal();
        }

        public void Detach()
        {
            Detach_Internal();
            parentControl = null;
            DoStateChange(PlayerStates.Detached);
        }

        protected abstract void Attach_Internal();
        protected virtual void Detach_Internal() { }
        public virtual void UpdateBounds(Rectangle rect) { }
        public virtual void Play() { }
        public virtual void Stop() { }

        protected void DoStateChange(PlayerStates newState)
        {
            state = newState;
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The host's registry of add-ins, keyed by media type.
    /// </summary>
    public static class MediaObjectManager
    {
        static readonly Dictionary<Guid, BaseAddin> addins = new Dictionary<Guid, BaseAddin>();

        public static void Register(BaseAddin addin)
        {
            addins[addin.MediaType] = addin;
        }

        public static BaseAddin GetAddin(Guid mediaType)
        {
            BaseAddin addin;
            addins.TryGetValue(mediaType, out addin);
            return addin;
        }
    }

    public enum AddinQueryResult { NotHandled, OK }

    /// <summary>
    /// The host asks an add-in which sources an object plays.
    /// </summary>
    public class DataSourceQueryArgs : EventArgs
    {
        public AddinQueryResult Result { get; set; }
        public string MainSource { get; set; }
        public List<string> SourceSatellites { get; } = new List<string>();
    }
}

// Stand-in for the presentation composer host (Kernel.UI): the Properties Window's pages and
// the thumbnail cache. Only what add-ins call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Kernel.MO;
using Kernel.PresentationModel;

namespace Kernel.UI
{
    /// <summary>
    /// A page of the Properties Window; the window sets MediaObject to the selected object.
    /// </summary>
    public class PropertyPage : UserControl
    {
        MediaObject mediaObject;

        public MediaObject MediaObject
        {
            get { return mediaObject; }
            set
            {
                mediaObject = value;
                OnMediaObjectChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnMediaObjectChanged(EventArgs e)
        {
        }
    }

    /// <summary>
    /// The host's default page showing an object's data source.
    /// </summary>
    public class DataSourcePropertyPage : PropertyPage
    {
    }

    /// <summary>
    /// Keeps one thumbnail per object until it is reset.
    /// </summary>
    public static class ThumbnailManager
    {
        static readonly Dictionary<MediaObject, Image> thumbnails = new Dictionary<MediaObject, Image>();

        public static Image GetThumbnail(BaseAddin addin, MediaObject mediaObject, Size size)
        {
            Image thumbnail;
            if (!thumbnails.TryGetValue(mediaObject, out thumbnail))
                thumbnails[mediaObject] = thumbnail = addin.GetThumbnail(mediaObject, size);
            return thumbnail;
        }

        public static void ResetThumbnail(MediaObject mediaObject)
        {
            thumbnails.Remove(mediaObject);
        }
    }
}

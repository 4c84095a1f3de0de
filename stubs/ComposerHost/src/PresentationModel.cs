// Stand-in for the presentation composer host (Kernel.PresentationModel): a page element,
// its media file and project, and the presentation-to-screen transform. Only what add-ins call.
using System;
using System.Collections.Generic;
using System.Drawing;
using Kernel.UndoRedo;

namespace Kernel.PresentationModel
{
    public enum TimingType { Fixed, Infinite }

    /// <summary>
    /// presentation-to-screen transform (passed through to players)
    /// </summary>
    public class Transformer
    {
    }

    public class Project
    {
        public string ProjectFolder { get; set; }
    }

    public class MediaFile
    {
        public Guid Id { get; set; }
        public Project ParentProject { get; set; }
        public string RelativeFolder { get; set; }
        public TimingType TimingType { get; set; }
        public Size OriginalSize { get; set; }
        public List<string> SatelliteFiles { get; } = new List<string>();
    }

    /// <summary>
    /// An element on a page.
    /// </summary>
    public class MediaObject
    {
        public MediaObject()
        {
            Properties = new MediaObjectProperties();
            AspectRatioProtected = true;
        }

        public MediaFile MediaFile { get; set; }
        public RectangleF Bounds { get; set; }
        public SizeF Size { get { return Bounds.Size; } }
        public MediaObjectProperties Properties { get; private set; }
        public bool AspectRatioProtected { get; private set; }

        public void SetAspectRatioProtecton(bool value)
        {
            AspectRatioProtected = value;
        }
    }

    /// <summary>
    /// An object's named string properties; each change is recorded in the open undo command.
    /// </summary>
    public class MediaObjectProperties
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public bool TryGetValue(string name, out string value)
        {
            return values.TryGetValue(name, out value);
        }

        public string this[string name]
        {
            get { return values[name]; }
            set
            {
                string old;
                bool had = values.TryGetValue(name, out old);
                values[name] = value;
                UndoRedoManager.Record(
                    delegate { if (had) values[name] = old; else values.Remove(name); },
                    delegate { values[name] = value; });
            }
        }
    }
}

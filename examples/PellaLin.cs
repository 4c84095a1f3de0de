using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Kernel.MO;
using Kernel.PresentationModel;
using Kernel.UI;
using Kernel.UndoRedo;
using MO.PellaLin;

namespace Examples
{
    static partial class Program
    {
        // the composer's part for the ticker add-in: register it, insert an object, edit it,
        // save its thumbnail as a PNG and play it in a window for a few seconds
        static int PellaLin(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "pellalin");
            Trace.Listeners.Add(new ConsoleTraceListener());
            PellaLinAddin addin = new PellaLinAddin();
            MediaObjectManager.Register(addin);
            Console.WriteLine("registered: " + addin.Caption + " " + addin.Version + " " + addin.MediaType);

            MediaObject mo = new MediaObject { Bounds = new RectangleF(0, 0, 400, 60), MediaFile = new MediaFile {
                ParentProject = new Project { ProjectFolder = folder }, RelativeFolder = "media", Id = Guid.NewGuid() } };
            using (UndoRedoManager.StartCommand("Insert"))
            {
                addin.SetDefaults(mo);
                addin.MediaObjectInserted(mo);
                UndoRedoManager.FinishCommand();
            }
            Console.WriteLine("inserted: " + mo.MediaFile.SatelliteFiles[0]);

            var panes = addin.CreatePropertyPanes(mo);     // the Properties Window hands each page the object
            foreach (PropertyPage page in panes)
                page.MediaObject = mo;
            TextObjectWrapper ticker = new TextObjectWrapper(mo);
            ticker.Speed = TextObjectWrapper.Speeds.Fast;
            ticker.BckgrColor = Color.Navy;
            ticker.TxtColor = Color.Yellow;
            ticker.TxtFont = new Font(FontFamily.GenericSansSerif, 20);
            Console.WriteLine("last change: " + UndoRedoManager.UndoCaption);

            string png = Path.Combine(folder, "thumbnail.png");
            ThumbnailManager.GetThumbnail(addin, mo, new Size(100, 30)).Save(png, ImageFormat.Png);
            Console.WriteLine("thumbnail: " + png);

            Form form = new Form { Text = addin.Caption, ClientSize = new Size(400, 60) };
            BaseMediaTypePlayer player = addin.GetPlayer(mo, form, new Transformer());
            Console.WriteLine("player: " + player.State);
            player.StateChanged += delegate { Console.WriteLine("player: " + player.State); };
            Timer timer = new Timer { Interval = args.Length > 1 ? int.Parse(args[1]) : 4000 };
            timer.Tick += delegate { timer.Stop(); player.Stop(); player.Detach(); form.Close(); };
            form.Shown += delegate { player.UpdateBounds(form.ClientRectangle); player.Play(); timer.Start(); };
            Application.Run(form);
            return 0;
        }
    }
}

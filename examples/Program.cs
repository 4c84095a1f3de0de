using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using evberia.ClientManager.LicenseManager.Common;
using evberia.shared.AutoSetup.Common;
using Kernel.MO;
using Kernel.PresentationModel;
using Kernel.UI;
using Kernel.UndoRedo;
using MO.PellaLin;

namespace Examples
{
    /// <summary>
    /// One short example per hosted part or library, chosen by the first argument.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string[] rest = args.Skip(1).ToArray();
            switch (args.Length > 0 ? args[0] : "")
            {
                case "updater": return Updater(rest);
                case "debug": return Debug(rest);
                case "pellalin": return PellaLin(rest);
                case "license": return License(rest);
            }
            Console.Error.WriteLine("usage: examples.exe updater <startPath> | debug <message> | pellalin [folder] | license [setup.ini]");
            return 2;
        }

        // what the installer does: point the saved terminal profile at the new install folder
        static int Updater(string[] args)
        {
            new TerminalProfileUpdater.Updater().UpdateTerminalProfile(args[0]);
            return 0;
        }

        // a trace line with its caller, written to the Galsator debug log
        static int Debug(string[] args)
        {
            Galsator.PritaRa.GalsatorDebugCs.GalsatorDebug(string.Join(" ", args));
            return 0;
        }
    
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

        // the host's part of the License Manager plug-in: load it, then show its wizard,
        // or register the player unattended from the setup profile (INI) given
        static int License(string[] args)
        {
            ILicenseManager lm = LicenseManagerAccessor.GetLicenseManager();
            Console.WriteLine("connected: " + lm.IsConnected());
            if (args.Length == 0)
            {
                lm.ShowLMConfig(null);
                Console.WriteLine("connected: " + lm.IsConnected());
                return 0;
            }
            bool done = lm.PerformAutoSetup(new AutoSetupConfig { SetupProfilePath = args[0] });
            Console.WriteLine("registered: " + done);
            return done ? 0 : 1;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Kernel.MO;
using Kernel.PresentationModel;
using Kernel.UI;
using Kernel.UndoRedo;
using MO.PellaLin;
using Xunit;

namespace Tests
{
    // The ticker add-in as the composer host (stubs/ComposerHost) drives it
    public class PellaLinTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "pellalin-" + Guid.NewGuid().ToString("N"));
        readonly PellaLinAddin addin = new PellaLinAddin();

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        MediaObject Insert()
        {
            MediaObject mo = new MediaObject { Bounds = new RectangleF(0, 0, 300, 40), MediaFile = new MediaFile {
                ParentProject = new Project { ProjectFolder = folder }, RelativeFolder = "media", Id = Guid.NewGuid() } };
            addin.SetDefaults(mo);
            Assert.True(addin.MediaObjectInserted(mo));
            return mo;
        }

        [Fact]
        public void InsertSetsDefaultsAndWritesThePreviewRtfInTheChosenFontAndColours()
        {
            MediaObject mo = Insert();
            Assert.Equal(TimingType.Infinite, mo.MediaFile.TimingType);
            Assert.Equal(new Size(200, 200), mo.MediaFile.OriginalSize);
            Assert.False(mo.AspectRatioProtected);
            string rtf = Path.Combine(folder, "media", "thumb_ticker.{" + mo.MediaFile.Id + "}.rtf");
            Assert.Equal(new[] { rtf }, mo.MediaFile.SatelliteFiles);
            TextObjectWrapper ticker = new TextObjectWrapper(mo);
            foreach (int size in new[] { 16, 20 })
            {
                if (size == 20)
                {
                    ticker.TxtColor = Color.Yellow;
                    ticker.TxtFont = new Font(FontFamily.GenericSerif, 20);
                }
                using (RichTextBox box = new RichTextBox())
                {
                    box.LoadFile(rtf, RichTextBoxStreamType.RichText);
                    Assert.Equal("Pelvalia text preview. FontName: " + ticker.TxtFont.Name + ", FontSize: " + size, box.Text.Trim());
                    box.Select(0, 1);
                    Assert.Equal(ticker.TxtColor.ToArgb(), box.SelectionColor.ToArgb());
                    Assert.Equal(ticker.TxtFont.Name, box.SelectionFont.Name);
                    Assert.Equal(size, box.SelectionFont.SizeInPoints);
                }
            }
            Assert.Single(mo.MediaFile.SatelliteFiles);
        }

        [Fact]
        public void DataSourceQueryNamesTheTickerAndNoSatellites()
        {
            DataSourceQueryArgs args = new DataSourceQueryArgs();
            args.SourceSatellites.Add("old.rtf");
            addin.GetDataSource(args);
            Assert.Equal(AddinQueryResult.OK, args.Result);
            Assert.Equal("Pelvalia ticker", args.MainSource);
            Assert.Empty(args.SourceSatellites);
        }

        // the user's answer to the colour and font dialogs
        class UserPage : PellaLinPropertyPage
        {
            public Color ChosenColor;
            public Font ChosenFont;
            protected override Color ChooseColor(Color color) { return ChosenColor; }
            protected override Font ChooseFont(Font font) { return ChosenFont; }
        }

        [Fact]
        public void EachPropertyEditedOnThePageUndoesAndRedoes()
        {
            MediaObject mo = Insert();
            Collection<Control> panes = addin.CreatePropertyPanes(mo);
            Assert.DoesNotContain(panes, p => p is DataSourcePropertyPage);
            Assert.IsType<PellaLinPropertyPage>(panes.Last());

            TextObjectWrapper t = new TextObjectWrapper(mo);
            UserPage page = new UserPage { MediaObject = mo };
            Func<string, Control> c = name => page.Controls[name];
            var edits = new (string caption, bool resets, Action edit, Func<object> value)[]
            {
                ("Change text mode", true, () => ((ComboBox)c("cmbTextMode")).SelectedIndex = 0, () => t.TextMode),
                ("Change direction", true, () => ((ComboBox)c("cmbDirection")).SelectedIndex = 3, () => t.Direction),
                ("Change slide time", false, () => ((NumericUpDown)c("numSlideTime")).Value = 90, () => t.SlideTime),
                ("Change speed", false, () => ((ComboBox)c("cmbSpeed")).SelectedIndex = 4, () => t.Speed),
                ("Change repeat", false, () => ((CheckBox)c("chkRepeat")).Checked = true, () => t.Repeat),
                ("Change gap", false, () => ((NumericUpDown)c("numGap")).Value = 5, () => t.Gap),
                ("Change vertical alignment", true, () => ((ComboBox)c("cmbVAlign")).SelectedIndex = 2, () => t.VAlign),
                ("Change transparency", true, () => ((CheckBox)c("chkTransparent")).Checked = true, () => t.Transparent),
                ("Change background colour", true, () => { page.ChosenColor = Color.Navy; ((Button)c("btnBckgrColor")).PerformClick(); }, () => t.BckgrColor),
                ("Change text colour", true, () => { page.ChosenColor = Color.Yellow; ((Button)c("btnTxtColor")).PerformClick(); }, () => t.TxtColor),
                ("Change font", true, () => { page.ChosenFont = new Font(FontFamily.GenericSerif, 20); ((Button)c("btnFont")).PerformClick(); }, () => t.TxtFont.Name + t.TxtFont.SizeInPoints),
            };
            using (Form form = new Form())
            {
                form.Controls.Add(page);
                form.Show();
                foreach (var e in edits)
                {
                    object before = e.value();
                    Image thumbnail = ThumbnailManager.GetThumbnail(addin, mo, Size.Empty);
                    e.edit();
                    object after = e.value();
                    Assert.NotEqual(before, after);
                    Assert.Equal(e.caption, UndoRedoManager.UndoCaption);
                    Assert.True(t.IsPropertyChange);
                    Assert.Equal(e.resets, thumbnail != ThumbnailManager.GetThumbnail(addin, mo, Size.Empty));
                    Assert.True(UndoRedoManager.Undo());
                    Assert.Equal(before, e.value());
                    Assert.True(UndoRedoManager.Redo());
                    Assert.Equal(after, e.value());
                }
            }
        }

        static int Count(Bitmap bitmap, Func<Color, bool> match)
        {
            int n = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (match(bitmap.GetPixel(x, y)))
                        n++;
            return n;
        }

        [Fact]
        public void ThumbnailDrawsTheTextAtTheObjectsSize()
        {
            MediaObject mo = Insert();
            TextObjectWrapper t = new TextObjectWrapper(mo);
            t.BckgrColor = Color.Navy;
            t.TxtColor = Color.Yellow;
            using (Bitmap thumbnail = (Bitmap)addin.GetThumbnail(mo, new Size(10, 10)))
            {
                Assert.Equal(new Size(300, 40), thumbnail.Size);
                Assert.Equal(Color.Navy.ToArgb(), thumbnail.GetPixel(0, 0).ToArgb());
                Assert.True(Count(thumbnail, p => p.R > 200 && p.G > 200 && p.B < 80) > 200);
            }
            File.Delete(mo.MediaFile.SatelliteFiles[0]);
            Assert.Equal(new Size(10, 10), addin.GetThumbnail(mo, new Size(10, 10)).Size);   // the host's placeholder
        }

        static int Shown(TickerContr control, int ms)
        {
            for (Stopwatch watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < ms; Thread.Sleep(10))
                Application.DoEvents();
            using (Bitmap frame = new Bitmap(300, 40))
            {
                control.axTicker.DrawToBitmap(frame, new Rectangle(0, 0, 300, 40));
                return Count(frame, p => p.R > 200);   // white text on black
            }
        }

        [Fact]
        public void PlayerScrollsTheTextInAWindowUntilStopped()
        {
            MediaObject mo = Insert();
            new TextObjectWrapper(mo).Speed = TextObjectWrapper.Speeds.Fastest;
            using (Form form = new Form { ClientSize = new Size(300, 40) })
            {
                form.Show();
                BaseMediaTypePlayer player = addin.GetPlayer(mo, form, new Transformer());
                List<PlayerStates> states = new List<PlayerStates> { player.State };
                player.StateChanged += delegate { states.Add(player.State); };
                TickerContr control = (TickerContr)player.PlayerControl;
                Assert.Same(form, control.Parent);
                Assert.Equal(mo.MediaFile.SatelliteFiles[0], control.axTicker.FileName);

                player.UpdateBounds(new Rectangle(0, 0, 300, 40));
                Assert.Equal(0, Shown(control, 0));   // the text starts beyond the right edge
                player.Play();
                Assert.Equal(new Rectangle(0, 0, 300, 40), control.Bounds);
                int shown = Shown(control, 400);
                Assert.True(shown > 0 && shown < Shown(control, 400));
                player.Stop();
                shown = Shown(control, 100);
                Assert.Equal(shown, Shown(control, 200));

                player.Detach();
                Assert.False(form.Controls.Contains(control));
                Assert.True(control.IsDisposed);
                Assert.Equal("Attached Running Stopped Detached", string.Join(" ", states));
            }
        }
    }
}

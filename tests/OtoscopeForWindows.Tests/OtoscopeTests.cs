using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using StandIns;

namespace OtoscopeForWindows.Tests
{
    /// <summary>
    /// Drives the Otoscope window as a user does, with the stand-in camera of stubs/ plugged in
    /// unless a test unplugs it. The window is never closed: its FormClosing handler ends the
    /// process.
    /// </summary>
    [TestFixture]
    public class OtoscopeTests
    {
        /// <summary>
        /// Per-test temporary folder, also the working directory; TearDown deletes it with
        /// everything under it.
        /// </summary>
        private string root;
        private string scopeDir;
        /// <summary>
        /// The Windows path is not rooted under Mono, so Path.Combine keeps root and the default
        /// save folder lands inside it.
        /// </summary>
        private string saveDir;
        /// <summary>
        /// Set by Start; TearDown reads it, so every test calls Start.
        /// </summary>
        private Otoscope form;

        /// <summary>
        /// Each test starts in a new working folder, where the default save folder, whose
        /// Windows path is a plain name under Mono, is made.
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            // A new GUID per test keeps tests from sharing files.
            root = Path.Combine(Path.GetTempPath(), "otoscope-tests-" + Guid.NewGuid().ToString("N"));
            scopeDir = Directory.CreateDirectory(Path.Combine(root, "scope")).FullName;
            saveDir = Path.Combine(root, @"C:\RocketScopeSave");
            // The window's relative default save path then resolves under root.
            Environment.CurrentDirectory = root;
            Environment.SetEnvironmentVariable("SCOPE_STANDIN_DIR", scopeDir);
        }

        [TearDown]
        public void TearDown()
        {
            if (form.cam != null)
            {
                form.cam.Stop();
            }
            form.unInitCamSDK();
            form.Dispose();
            // The watcher threads see the disposal once their enumeration is done.
            Pump(200);
            // Leaves root before deleting it, so the process is not left in a folder that no
            // longer exists.
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(root, true);
        }

        [Test]
        public void StartShowsLiveViewAndListsResolutionsLargestFirst()
        {
            Start();
            // The window is expected to start at the stub's first capability, 640 x 480.
            Assert.AreEqual(new Size(640, 480), LiveSize());
            // The stub offers 640, 1280 and 320 in that order; the menu must sort them by size,
            // largest first, and check the one in use.
            Assert.AreEqual(new[] { "1280 x 720", "640 x 480", "320 x 240" },
                form.videoResolutionItems.Select(item => item.Text).ToArray());
            Assert.AreEqual(new[] { false, true, false },
                form.videoResolutionItems.Select(item => item.Checked).ToArray());
        }

        [Test]
        public void ACameraListedInCapitalsStartsToo()
        {
            // With this file the stub lists its moniker in upper case.
            File.WriteAllText(Path.Combine(scopeDir, "capitals"), "");
            // A camera that is not taken up stops the start at a message box.
            using (WhenDialogShows(dialog => dialog.Close()))
            {
                // If a message box shows, it is closed and Start's wait for a frame then fails;
                // disposing the timer afterwards keeps it from closing a later dialog.
                Start();
            }
        }

        [Test]
        public void ZoomInNarrowsTheCentredCropAndZoomOutStepsBack()
        {
            Start();
            // From 640 the crop narrows to 560, 350 and 175, and a fourth zoom-in stays at 175;
            // zooming out retraces the steps and stops at the full 640.
            foreach (int width in new[] { 560, 350, 175, 175 })
            {
                Click("zoomIn");
                // The new crop shows only from the next frame, so each step polls for it.
                Assert.IsTrue(WaitFor(() => LiveSize().Width == width), "zoom in to " + width);
            }
            foreach (int width in new[] { 350, 560, 640, 640 })
            {
                Click("zoomOut");
                Assert.IsTrue(WaitFor(() => LiveSize().Width == width), "zoom out to " + width);
            }
        }

        [Test]
        public void ExposureSliderDarkensAndBrightensThePicture()
        {
            Start();
            TrackBar slider = Find<TrackBar>("trackBar1");
            // The stub's background level is 40 + (exposure + 7) * 40. At -7 the colour is (40,
            // 26, 20), whose HSL brightness is (40 + 20) / 2 = 30. At -2 it is (240, 160, 120),
            // giving 180.
            slider.Value = -7;
            RaiseScroll(slider);
            Assert.IsTrue(WaitFor(() => Brightness() < 60));
            slider.Value = -2;
            RaiseScroll(slider);
            Assert.IsTrue(WaitFor(() => Brightness() > 150));
        }

        [Test]
        public void FirstFrameSetsThePowerLineFrequency()
        {
            StandInCamera.PowerlineFrequency = 0;
            Start();
            Assert.IsTrue(WaitFor(() => StandInCamera.PowerlineFrequency == 1));
        }

        [Test]
        public void ChoosingAVideoResolutionRestartsTheCameraAtThatSize()
        {
            Start();
            Click("zoomIn");
            Assert.IsTrue(WaitFor(() => LiveSize().Width == 560));
            // Choosing 1280 x 720 is expected to restart the camera with the zoom reset: the next
            // zoom-in gives 1120, which is 1280 * 560 / 640, the first step again, not a further
            // step from 560.
            form.videoResolutionItems[0].PerformClick();
            Assert.IsTrue(WaitFor(() => LiveSize() == new Size(1280, 720)));
            Assert.IsTrue(form.videoResolutionItems[0].Checked);
            Assert.IsFalse(form.videoResolutionItems[1].Checked);
            Click("zoomIn");
            Assert.IsTrue(WaitFor(() => LiveSize().Width == 1120));
        }

        [Test]
        public void SettingsPanelOpensAndReturnsToTheLiveView()
        {
            Start();
            Click("setup");
            // The settings and main panels are expected to swap, only one of them visible at a
            // time.
            Assert.IsTrue(Find<Panel>("panel_setting").Visible);
            Assert.IsFalse(Find<Panel>("panel_main").Visible);
            Click("btn_return2");
            Assert.IsTrue(Find<Panel>("panel_main").Visible);
            Assert.IsFalse(Find<Panel>("panel_setting").Visible);
        }

        [Test]
        public void UnpluggingShowsNotFoundOnceAndReplugRestartsTheCamera()
        {
            Start();
            // Resolution and zoom are changed before unplugging, so the replug check at the end
            // shows that both are dropped.
            form.videoResolutionItems[0].PerformClick();
            Assert.IsTrue(WaitFor(() => LiveSize().Width == 1280));
            Click("zoomIn");
            Assert.IsTrue(WaitFor(() => LiveSize().Width == 1120));
            // With this file the stub ends its frame loop and enumeration finds no camera.
            File.WriteAllText(Path.Combine(scopeDir, "unplugged"), "");
            Assert.IsTrue(WaitFor(() => Live() == null));
            CloseMessage("Camera not found. Please connect the otoscope.");
            // WaitFor returns false when a second of pumping brings no further dialog, which here
            // means the loss was reported once.
            Assert.IsFalse(WaitFor(() => Dialog() != null, 1000), "the message shows once");
            File.Delete(Path.Combine(scopeDir, "unplugged"));
            // After the file is removed, the window must find the camera again without a click and
            // start it over at 640 x 480, uncropped.
            Assert.IsTrue(WaitFor(() => LiveSize() == new Size(640, 480)), "the camera starts over at its first size");
        }

        [Test]
        public void StartedUnpluggedTheMessageShowsAndTheButtonsDoNothing()
        {
            File.WriteAllText(Path.Combine(scopeDir, "unplugged"), "");
            // With the unplugged file present, Start does not wait for a frame.
            Start();
            CloseMessage("Camera not found. Please connect the otoscope.");
            Click("capture");
            Click("record");
            Click("zoomIn");
            // Gives the clicks time to produce a frame or a file; none may appear, and the save
            // folder is not even created.
            Pump(500);
            Assert.IsNull(Live());
            Assert.IsFalse(Directory.Exists(saveDir));
        }

        [Test]
        public void CaptureSavesTheZoomedFrameAndShowsTheToast()
        {
            Start();
            Click("zoomIn");
            Assert.IsTrue(WaitFor(() => LiveSize().Width == 560));
            Click("capture");
            // The first capture creates the default save folder; Single fails if it holds no photo
            // or more than one.
            string photo = Directory.GetFiles(saveDir, "*.jpg").Single();
            Assert.That(Path.GetFileName(photo), Is.StringMatching(@"^\d{8}_\d{6}\.jpg$"));
            using (Bitmap saved = new Bitmap(photo))
            {
                // 560 x 420 is the first zoom step's crop of 640 x 480: the photo keeps the crop,
                // not the full frame.
                Assert.AreEqual(new Size(560, 420), saved.Size);
                Assert.AreEqual(System.Drawing.Imaging.ImageFormat.Jpeg, saved.RawFormat);
            }
            PictureBox view = Find<PictureBox>("pictureBox1");
            Assert.AreEqual("Image saved", view.Controls.Cast<Control>().Single().Text);
            // The toast is the picture box's only child control; it must last past 1.2 s and be
            // gone within another second.
            Assert.IsFalse(WaitFor(() => view.Controls.Count == 0, 1200), "the toast stays 1.5 s");
            Assert.IsTrue(WaitFor(() => view.Controls.Count == 0, 1000));
        }

        [Test]
        public void TheScopesButtonTakesOnePhotoAPress()
        {
            Start();
            string pressed = Path.Combine(scopeDir, "pressed");
            // While the file exists the button reads as held down, and holding it must give
            // exactly one photo.
            File.WriteAllText(pressed, "");
            Assert.IsTrue(WaitFor(() => Photos().Length == 1));
            Assert.IsFalse(WaitFor(() => Photos().Length > 1, 1200), "one photo for one press");
            File.Delete(pressed);
            // The earlier 1.2 s wait and these 200 ms also move the second photo into a later
            // second, so its name cannot equal the first.
            Pump(200);
            File.WriteAllText(pressed, "");
            Assert.IsTrue(WaitFor(() => Photos().Length == 2));
        }

        [Test]
        public void PhotoNamePatternIsFilledInAndCancelRestoresTheTimestamp()
        {
            Start();
            Click("setup");
            // The timer answers the name-pattern dialog that the btn_formate click opens.
            WhenDialogShows(dialog =>
            {
                dialog.Controls.OfType<TextBox>().Single().Text = "scope_yyyy-MM-dd_hh.mm.ss_xxx";
                dialog.AcceptButton.PerformClick();
            });
            Click("btn_formate");
            Click("btn_return2");
            DateTime before = DateTime.Now;
            Click("capture");
            DateTime after = DateTime.Now;
            string name = Path.GetFileName(Photos().Single());
            // The pattern's hh is expected as a 24-hour hour and xxx as nothing, so a photo taken
            // at 14:05:09 ends in _14.05.09_.jpg; both clock readings around the click are
            // accepted because the second may tick over.
            Assert.That(new[] { before, after }.Select(t => t.ToString("'scope_'yyyy-MM-dd_HH.mm.ss'_.jpg'")).ToArray(), Contains.Item(name));

            Click("setup");
            // Cancelling the dialog must bring back the default name, checked as exactly one photo
            // in the yyyyMMdd_HHmmss form.
            WhenDialogShows(dialog => dialog.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.Cancel).PerformClick());
            Click("btn_formate");
            Click("btn_return2");
            Click("capture");
            Assert.AreEqual(1, Photos().Count(photo => System.Text.RegularExpressions.Regex.IsMatch(Path.GetFileName(photo), @"^\d{8}_\d{6}\.jpg$")));
        }

        [Test]
        public void ChosenSaveFolderTakesThePhotosAndIsStillChosenAfterARestart()
        {
            // Mono's folder dialog lists the home folder, not the temporary one.
            string chosen = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetFileName(root))).FullName;
            Start();
            Click("setup");
            WhenDialogShows(dialog =>
            {
                TreeView tree = dialog.Controls.OfType<TreeView>().Single();
                // The dialog's tree is a subclass, and its SelectedPath is not on TreeView, so it
                // is set by reflection.
                tree.GetType().GetProperty("SelectedPath").SetValue(tree, chosen, null);
                dialog.AcceptButton.PerformClick();
            });
            Click("btn_save");
            Click("btn_return2");
            Click("capture");
            Assert.AreEqual(1, Directory.GetFiles(chosen, "*.jpg").Length);

            // The restart is a new process of the program, with the settings just saved, and a
            // photo taken with the scope's button once its first frame is in. This one lets go of
            // the camera first.
            form.cam.Stop();
            form.unInitCamSDK();
            string program = typeof(Otoscope).Assembly.Location;
            // The new process gets the test host's configuration file as its own.
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, program + ".config", true);
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + program + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process restarted = Process.Start(start))
            {
                try
                {
                    // That line shows the restarted window has its camera running.
                    while (!restarted.StandardOutput.ReadLine().StartsWith("Stand-in camera: property"))
                    {
                    }
                    // Photos are named by the second: this one must not replace the first.
                    Pump(1100);
                    File.WriteAllText(Path.Combine(scopeDir, "pressed"), "");
                    Assert.IsTrue(WaitFor(() => Directory.GetFiles(chosen, "*.jpg").Length == 2));
                }
                finally
                {
                    // The process is killed, not closed, and the config copy and chosen folder are
                    // removed even when the assertion fails.
                    restarted.Kill();
                    File.Delete(program + ".config");
                    Directory.Delete(chosen, true);
                }
            }
        }

        [Test]
        public void ReviewShowsTheNewestPhotoStepsThroughAndZooms()
        {
            Start();
            Size[] sizes = { new Size(640, 480), new Size(560, 420), new Size(350, 262) };
            // Each pass waits for the current zoom's live size, captures, and zooms in, giving
            // photos of 640 x 480, 560 x 420 and 350 x 262.
            foreach (Size size in sizes)
            {
                Assert.IsTrue(WaitFor(() => LiveSize() == size));
                Click("capture");
                Click("zoomIn");
                // Photos are named and ordered by the second.
                Pump(1100);
            }
            Click("imageReview");
            Assert.IsTrue(Find<Panel>("panel_preview").Visible);
            // Review opens on the newest photo; forward from the newest wraps to the oldest, and
            // reverse wraps back and then steps to older ones.
            Assert.AreEqual(sizes[2], LiveSize());
            Click("forward");
            Assert.AreEqual(sizes[0], LiveSize());
            Click("reverse");
            Assert.AreEqual(sizes[2], LiveSize());
            Click("reverse");
            Assert.AreEqual(sizes[1], LiveSize());
            Click("btn_zoom_in");
            // Zooming in on the 560 x 420 photo gives 490 x 367 and then 306 x 229; after two
            // steps back the expected size is 558 x 418, not 560 x 420.
            Assert.AreEqual(new Size(490, 367), LiveSize());
            Click("btn_zoom_in");
            Assert.AreEqual(new Size(306, 229), LiveSize());
            Click("btn_zoom_out");
            Click("btn_zoom_out");
            Assert.AreEqual(new Size(558, 418), LiveSize(), "each step truncates");
            Pump(300);
            Assert.AreEqual(new Size(558, 418), LiveSize(), "live frames stay out of the review");

            Click("btn_return");
            Assert.IsTrue(Find<Panel>("panel_main").Visible);
            // The live view comes back at the zoom set before review: three zoom-ins from 640 give
            // 175.
            Assert.IsTrue(WaitFor(() => LiveSize().Width == 175), "the live view resumes");
        }

        [Test]
        public void ReviewReportsAMissingFolderAndAFolderWithoutPhotos()
        {
            Start();
            // The timer is set before the click because the message box blocks it; before any
            // capture the default save folder does not exist yet.
            WhenDialogShows(dialog => CloseMessage("Please select a save folder first.", dialog));
            Click("imageReview");
            Directory.CreateDirectory(saveDir);
            WhenDialogShows(dialog => CloseMessage("No image found in the save folder.", dialog));
            Click("imageReview");
            Assert.IsTrue(Find<Panel>("panel_main").Visible);
        }

        [Test]
        public void RecordingWritesAnMpeg4VideoAtTheLiveResolution()
        {
            Start();
            Button record = Find<Button>("record");
            int changes = 0;
            bool elsewhere = false;
            // Counts the record button's image swaps; InvokeRequired is read inside the handler,
            // on the thread that raised the change.
            record.BackgroundImageChanged += delegate
            {
                changes++;
                elsewhere |= record.InvokeRequired;
            };
            Assert.AreEqual("mpeg4,640,480,20/1", Record(2));
            Assert.IsTrue(Find<Button>("capture").Enabled);
            Assert.GreaterOrEqual(changes, 4, "the record button blinks");
            Assert.IsFalse(elsewhere, "on the window's thread");

            form.videoResolutionItems[0].PerformClick();
            Assert.IsTrue(WaitFor(() => LiveSize() == new Size(1280, 720)));
            // Gives the restarted camera a second of frames before the next recording.
            Pump(1000);
            Assert.AreEqual("mpeg4,1280,720,20/1", Record(1));

            // A resolution chosen while recording: the live view follows it, and the video, which
            // keeps its own size, is still finished when the recording stops.
            Pump(1000);
            string[] before = Videos();
            Click("record");
            Pump(500);
            // Chosen half a second into the recording.
            form.videoResolutionItems[1].PerformClick();
            Assert.IsTrue(WaitFor(() => LiveSize() == new Size(640, 480)), "the live view follows");
            Click("record");
            string video = Videos().Except(before).Single();
            Assert.IsTrue(WaitFor(() => Probe(video) != null), "ffprobe reads " + video);
        }

        /// <summary>
        /// Records for the given seconds and returns what ffprobe reads of the new video: codec,
        /// size and frame rate. Checks that the frame count fits the time recorded.
        /// </summary>
        private string Record(int seconds)
        {
            string[] before = Videos();
            Click("record");
            Assert.IsFalse(Find<Button>("capture").Enabled);
            Assert.IsFalse(Find<Button>("imageReview").Enabled);
            Stopwatch clock = Stopwatch.StartNew();
            // Pumping keeps the window processing frames while the recording runs.
            Pump(seconds * 1000);
            Click("record");
            double recorded = clock.Elapsed.TotalSeconds;
            string video = Videos().Except(before).Single();
            Assert.That(Path.GetFileName(video), Is.StringMatching(@"^\d{8}_\d{6}\.mp4$"));
            string[] probe = null;
            Assert.IsTrue(WaitFor(() => (probe = Probe(video)) != null), "ffprobe reads " + video);
            // At 20 frames a second a 2 s recording should hold about 40 frames; the tolerance of
            // 8 covers the frames around the two clicks. probe[4] is the counted nb_read_frames.
            Assert.AreEqual(recorded * 20, int.Parse(probe[4]), 8);
            // The first four fields are codec, width, height and frame rate.
            return string.Join(",", probe.Take(4));
        }

        private static string[] Probe(string video)
        {
            // -count_frames makes ffprobe decode the stream so nb_read_frames is filled; csv=p=0
            // prints one comma-separated line without the section name.
            ProcessStartInfo start = new ProcessStartInfo("ffprobe", "-v error -select_streams v:0 -count_frames " +
                "-show_entries stream=codec_name,width,height,r_frame_rate,nb_read_frames -of csv=p=0 \"" + video + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process ffprobe = Process.Start(start))
            {
                // The output is read before WaitForExit, so the child cannot stall on a full pipe.
                string output = ffprobe.StandardOutput.ReadToEnd().Trim();
                ffprobe.WaitForExit();
                // Null when ffprobe fails or prints nothing, so callers poll until the file reads.
                return ffprobe.ExitCode == 0 && output.Length > 0 ? output.Split(',') : null;
            }
        }

        /// <summary>
        /// Opens the window and, with the camera plugged in, waits for its first frame.
        /// </summary>
        private void Start()
        {
            form = new Otoscope();
            form.Show();
            // Unplugged, no frame can come, so the wait is skipped.
            Assert.IsTrue(File.Exists(Path.Combine(scopeDir, "unplugged")) || WaitFor(() => Live() != null));
        }

        private T Find<T>(string name) where T : Control
        {
            // Searches nested controls too; Single fails the test when the name is missing or
            // repeated.
            return (T)form.Controls.Find(name, true).Single();
        }

        private void Click(string name)
        {
            Find<Button>(name).PerformClick();
            // Lets the window handle what the click posted before the test's next step.
            Application.DoEvents();
        }

        private Image Live()
        {
            return Find<PictureBox>("pictureBox1").Image;
        }

        private Size LiveSize()
        {
            Image image = Live();
            // Size.Empty while no picture is shown, so size waits keep polling instead of
            // throwing.
            return image == null ? Size.Empty : image.Size;
        }

        private double Brightness()
        {
            // Samples every eighth pixel each way and averages their HSL brightness on a 0 to 255
            // scale; at 640 x 480 that is 80 * 60 = 4800 samples.
            using (Bitmap frame = new Bitmap(Live()))
            {
                double sum = 0;
                for (int x = 0; x < frame.Width; x += 8)
                {
                    for (int y = 0; y < frame.Height; y += 8)
                    {
                        sum += frame.GetPixel(x, y).GetBrightness() * 255;
                    }
                }
                return sum / ((frame.Width / 8) * (frame.Height / 8));
            }
        }

        private string[] Photos()
        {
            // A missing folder counts as no photos rather than an error.
            return Directory.Exists(saveDir) ? Directory.GetFiles(saveDir, "*.jpg") : new string[0];
        }

        private string[] Videos()
        {
            return Directory.Exists(saveDir) ? Directory.GetFiles(saveDir, "*.mp4") : new string[0];
        }

        /// <summary>
        /// The user drags the slider: TrackBar raises Scroll for a drag, not for a Value set in code.
        /// </summary>
        private static void RaiseScroll(TrackBar slider)
        {
            typeof(TrackBar).GetMethod("OnScroll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(slider, new object[] { EventArgs.Empty });
        }

        private Form Dialog()
        {
            // Any other visible open form is taken as the dialog.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(open => open != form && open.Visible);
        }

        /// <summary>
        /// Answers the next modal dialog, which blocks the click that opens it, from a timer. The
        /// timer is returned, to be disposed where no dialog may come.
        /// </summary>
        private System.Windows.Forms.Timer WhenDialogShows(Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form dialog = Dialog();
                if (dialog != null)
                {
                    // Disposed before answering, so no further tick answers the same dialog again
                    // while the answer runs.
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Waits for a message box with this text and closes it, on whatever thread showed it.
        /// </summary>
        private void CloseMessage(string text, Form box = null)
        {
            Assert.IsTrue(box != null || WaitFor(() => (box = Dialog()) != null), "a message shows");
            // The text is compared through the form's non-public msgbox_text field, read by
            // reflection.
            Assert.AreEqual(text, box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box));
            box.Invoke((MethodInvoker)box.Close);
            Assert.IsTrue(WaitFor(() => !box.Visible));
        }

        private static void Pump(int milliseconds)
        {
            // A condition that never holds turns WaitFor into a timed pump of the message loop.
            WaitFor(() => false, milliseconds);
        }

        /// <summary>
        /// Defaults to 5 s; returns false on timeout instead of failing, so callers choose whether
        /// to assert.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                // The test holds the window's thread, so each poll must run DoEvents for invoked
                // frames, timer ticks and dialogs to be processed.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }
    }
}

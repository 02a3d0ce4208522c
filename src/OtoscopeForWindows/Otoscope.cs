/*
 * Runs a Windows Forms viewer for one USB camera, picked by matching its DirectShow moniker. Live
 * frames arrive in cam_NewFrame, are cropped around their centre to the current zoom and posted to
 * pictureBox1, and are also written to an MP4 file while recording. A photo is taken by cloning
 * the image now shown and saving it as a JPEG into the folder held by sfd; that folder and a photo
 * counter are kept in the exe's appSettings. Two threads take turns: watchForDisconnect polls the
 * device list until the camera goes, and watchForReconnect polls until it returns and then calls
 * Initialize again. A review mode swaps the panels, stops live updates and steps through saved
 * JPEGs with its own zoom.
 */
using AForge.Video;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Configuration;
using System.Collections.Generic;
using System.Windows.Forms;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;

using System.Threading;
using OtoscopeForWindows.Properties;
using System.IO;
using System.Resources;
using Microsoft.Win32;


namespace OtoscopeForWindows
{
    public partial class Otoscope : Form
    {
        private const string DEVICE_NAME = "RocketScope";

        /// <summary>
        /// One owner-drawn item per camera capability, built in Initialize; an item's Index in its
        /// menu is used as the capability index when it is clicked.
        /// </summary>
        public MenuItem[] pictureResolutionItems;

        public MenuItem[] videoResolutionItems;
        /// <summary>
        /// Replaced by a new device object each time Initialize finds a matching moniker; a device
        /// that is not found leaves the previous object in place.
        /// </summary>
        public VideoCaptureDevice cam;
        public FilterInfoCollection usbCams;
        /// <summary>
        /// Frame size handed to the video writer when a recording opens; set from the chosen video
        /// resolution.
        /// </summary>
        int resolutionVideoWidth;
        int resolutionVideoHeight;
        /// <summary>
        /// Created on the first recording and reused afterwards; it is opened again for each new
        /// file.
        /// </summary>
        VideoFileWriter writer;

        public const int BITRATE = 5000000;
        int videoCapabilitiesLength;
        bool isRecording = false;
        /// <summary>
        /// True while saved photos are shown; cam_NewFrame checks it so that live frames do not
        /// replace the photo.
        /// </summary>
        bool isimageReviewing = false;
        string pictureName;
        string pictureAddressFileName;
        string lastPictureFileName;
        string previewPictureName;
        /// <summary>
        /// Read from the "pictureNameNum" app setting, increased by one and written back after each
        /// successful photo save.
        /// </summary>
        int lastPictureFileNameNum;
        int previewPictureNameNum;
        /// <summary>
        /// Index of the newest photo in pictureFileNameArrayList; forward and reverse wrap between
        /// 0 and this index.
        /// </summary>
        int previewPictureNameLastNum;
        /// <summary>
        /// Its SelectedPath is the save folder used for photos, videos and review, loaded from the
        /// "address" setting at start.
        /// </summary>
        FolderBrowserDialog sfd = new FolderBrowserDialog();
        /// <summary>
        /// Full paths of the JPEGs under review, oldest creation time first.
        /// </summary>
        System.Collections.ArrayList pictureFileNameArrayList = new System.Collections.ArrayList();
        /// <summary>
        /// Size of the centred crop taken from each live frame. When both height and width are 0,
        /// the next frame's own size is taken, which shows the frame uncropped.
        /// </summary>
        int height;
        int width;
        Bitmap pictureimage;
        /// <summary>
        /// Live zoom step, from 1 (uncropped) to 4; zoomIn_Click and zoomOut_Click change it
        /// together with width and height.
        /// </summary>
        int zoomLevel = 1;
        /// <summary>
        /// Crop size for the photo under review, with its own zoom step; 0 by 0 means the whole
        /// photo.
        /// </summary>
        int picturewidth;
        int pictureZoomLevel = 1;
        int pictureheight;
        int pictureresolutionwidth;
        int pictureresolutionheight;
        /// <summary>
        /// Name template typed by the user; null means plain timestamp names.
        /// </summary>
        String pictureNamePattern;

        Thread blinkThread;
        static ResourceManager LocRM;
        /// <summary>
        /// Set once the camera is opened and cleared by the first frame after that; while it is
        /// set, Initialize skips initCamSDK.
        /// </summary>
        bool isFirstTime = false;
        /// <summary>
        /// Written only by checkUSB and watchForReconnect; every camera action first checks it
        /// through checkotoscope.
        /// </summary>
        bool isConnected = false;
        /// <summary>
        /// Keeps the not-found message to one showing per disconnect; initCamSDK clears it when the
        /// camera is back.
        /// </summary>
        bool isShown = false;
        bool isFirstCheck = false;
        /// <summary>
        /// Taken only in getCameraSnapshot, so it serializes snapshot calls against each other.
        /// </summary>
        private object picture_lock_flag = new object();
        /// <summary>
        /// Used as the save folder when the config has no "address" entry.
        /// </summary>
        const string MEDIA_DEFAULT_PATH = "C:\\RocketScopeSave";
        /// <summary>
        /// How long the save toast stays, in milliseconds.
        /// </summary>
        const int TOAST_DURATION = 1500;

        ACamSDK camSDK;
        private void imageReview_Click(object sender, EventArgs e)
        {
            // Review reads the save folder and does not create it, unlike capture and record.
            if (!Directory.Exists(sfd.SelectedPath))
            {
                MessageBox.Show(LocRM.GetString("MSG_SELECT_SAVE_PATH"));
                return;
            }
            else
            {
                DirectoryInfo TheFolder = new DirectoryInfo(sfd.SelectedPath);
                FileInfo[] ImageFileNameArray = null;

                try
                {
                    // Only files ending in .jpg are listed; the photos this form saves use that
                    // extension.
                    ImageFileNameArray = TheFolder.GetFiles("*.jpg");
                }
                catch (Exception ex)
                {  
                    MessageBox.Show(LocRM.GetString("MSG_FILE_PATH_ACCESS_DENIEDMSG_PATH_ACCESS_DENIED"));
                    return;
                }

                if (ImageFileNameArray.Length == 0)
                {
                    MessageBox.Show(LocRM.GetString("MSG_IMAGE_NOTFOUND"));
                    return;
                }

                panel_main.Hide();
                panel_preview.Show();

                // Sorting by creation time puts the newest photo at the end of the list, and
                // review starts from there.
                Array.Sort(ImageFileNameArray, delegate(FileInfo i1, FileInfo i2)
                {
                    return i1.CreationTime.CompareTo(i2.CreationTime);
                });

                pictureFileNameArrayList.Clear();
                foreach (FileInfo file in ImageFileNameArray)
                {
                    pictureFileNameArrayList.Add(file.FullName);
                }
                previewPictureNameLastNum = ImageFileNameArray.Length - 1;
                previewPictureNameNum = previewPictureNameLastNum;

                previewPictureName = Convert.ToString(pictureFileNameArrayList[previewPictureNameLastNum]);

                showPicture();
                // From here on, live frames are dropped, so the photo shown next is not
                // overwritten.
                isimageReviewing = true;
                pictureimage = null;
                picturewidth = 0;
                pictureheight = 0;
                pictureZoomLevel = 1;
                // Called after the crop fields are reset, so the newest photo is shown whole, at
                // zoom step 1.
                showPicture();
            }
        }

        //checkotoscope Using Thread    
        void watchForDisconnect()
        {
            while (true)
            {
                // Stops the loop once the form is gone; controls can no longer be touched after
                // that.
                if (this.IsDisposed)
                {
                    return;
                }

                usbCams = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                // The loop exits when no matching device is listed or isConnected was cleared. It
                // then hands over to watchForReconnect, which waits for the device to come back.
                // The loop does not sleep between enumerations.
                if (!(checkUSB() && isConnected))
                {
                    Thread thread = new Thread(watchForReconnect);
                    thread.Start();
                    // Cleared on the window's thread, as the frames are shown; before the window is
                    // made, no frame has been shown.
                    if (pictureBox1.IsHandleCreated)
                    {
                        pictureBox1.BeginInvoke((MethodInvoker)delegate { pictureBox1.Image = null; });
                    }
                    break;
                }
            }

        }

        /// <summary>
        /// Runs on its own thread. It first reports the loss once and releases the camera SDK, then
        /// polls the device list until a matching device is listed again.
        /// </summary>
        private void watchForReconnect()
        {
            try
            {
                // The short pause comes before the message and the SDK release; exceptions from
                // this block are ignored so that polling still starts.
                Thread.Sleep(200);
                if (!isShown)
                {
                    MessageBox.Show(LocRM.GetString("MSG_CAMERA_NOTFOUND"));
                    // The SDK is released here and set up again by initCamSDK on reconnect.
                    unInitCamSDK();
                    isShown = true;
                    // Cleared here because checkUSB may leave isConnected unchanged when the
                    // device list is empty.
                    isConnected = false;
                }
            }
            catch (Exception ex)
            {

            }

            while (true)
            {
                if (this.IsDisposed)
                {
                    return;
                }
                // The list is enumerated again on each pass, because checkUSB only reads usbCams.
                usbCams = new FilterInfoCollection(FilterCategory.VideoInputDevice);

                // When the device reappears, Initialize rebuilds the camera and starts a new
                // watchForDisconnect, so the two methods take turns watching for disconnect
                // and reconnect.
                if (checkUSB())
                {
                    Initialize();
                    break;
                }
                else
                {
                    // The loop does not sleep between enumerations.
                    continue;
                }
            }
        }

        //record taking effect
        private void ThreadProc()
        {
            // Counts the seconds since the blink began; even counts show the idle record image and
            // odd counts show the recording image.
            int i = 0;

            while (true)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                // The button is changed on the window's thread; a blink still queued when the
                // recording stops is dropped.
                int n = i;
                // n is a copy of i taken on this pass, so the delegate uses the count from the
                // time it was queued, not the later value.
                record.BeginInvoke((MethodInvoker)delegate
                {
                    if (!isRecording)
                    {
                        return;
                    }
                    if ((n % 2) == 0)
                    {
                        record.BackgroundImage = Resources.Record_Video;

                    }
                    else
                    {
                        record.BackgroundImage = Resources.Recording_Video;
                    }
                });

                // One change per second gives the record button a two-second blink cycle.
                Thread.Sleep(1000);
                i++;
            }
        }

        /// <summary>
        /// Toggles recording. Starting turns capture and review off and opens a new MP4; stopping
        /// turns them back on and stops the blink thread. The file itself is closed later, in
        /// cam_NewFrame.
        /// </summary>
        private void record_Click(object sender, EventArgs e)
        {
            if (!checkotoscope())
            {
                return;
            }

            // The save folder is created on demand, so a first recording works before any folder
            // was chosen.
            if (!Directory.Exists(sfd.SelectedPath))
            {
                Directory.CreateDirectory(sfd.SelectedPath);
            }

            if (!isRecording)
            {
                // Set before the writer opens, so cam_NewFrame does not close the new file on its
                // next frame.
                isRecording = true;

                capture.Enabled = false;
                imageReview.Enabled = false;
                record.BackgroundImage = Resources.Recording_Video;
                capture.BackgroundImage = Resources.unableTakePicture;
                imageReview.BackgroundImage = Resources.unableReview;
                // The file opens at resolutionVideoWidth by resolutionVideoHeight; frames are
                // written whole, not cropped.
                startRecording();

                blinkThread = new Thread(new ThreadStart(ThreadProc));
                blinkThread.Start();
            }
            else
            {
                isRecording = false;
                capture.Enabled = true;
                imageReview.Enabled = true;
                record.BackgroundImage = Resources.Record_Video;
                capture.BackgroundImage = Resources.Take_Picture;
                imageReview.BackgroundImage = Resources.Review;

                blinkThread.Abort();
            }

        }


        /// <summary>
        /// Names the file after the current time with seconds, for example the pattern
        /// yyyyMMdd_HHmmss plus ".mp4", and opens it at 20 frames per second with the MPEG-4 codec
        /// and BITRATE.
        /// </summary>
        void startRecording()
        {
            if (writer == null)
            {
                writer = new VideoFileWriter();
            }
            pictureName = DateTime.Now.ToString("yyyyMMdd_HHmmss");

            string addressVideoFileName = Path.Combine(sfd.SelectedPath, pictureName + ".mp4");

            writer.Open(addressVideoFileName, resolutionVideoWidth, resolutionVideoHeight,
                20, VideoCodec.MPEG4, BITRATE);
        }

        /// <summary>
        /// Makes the live crop smaller; cam_NewFrame applies the new width and height to the next
        /// frame.
        /// </summary>
        private void zoomIn_Click(object sender, EventArgs e)
        {
            if (!checkotoscope())
            {
                return;
            }

            if (zoomLevel <= 3)
            {
                // Each step shrinks the crop by (8 - (zoomLevel*3)/2)/8 in integer math, which
                // gives 7/8, then 5/8, then 4/8. A 640-wide frame goes 560, 350, 175, and
                // zoomLevel ends at 4, where the guard stops further steps.
                width = (width * (8 - (zoomLevel * 3) / 2)) / 8;
                height = (height * (8 - (zoomLevel * 3) / 2)) / 8;
                zoomLevel++;
            }
        }
        //暂时忽略序号
        string imgSaveName()
        {
            // With no pattern set, the name is a plain timestamp, as for videos.
            if (pictureNamePattern == null)
            {
                return DateTime.Now.ToString("yyyyMMdd_HHmmss");
            }
            string imgname = pictureNamePattern;
            if (imgname.Contains("xxx"))
            {
                imgname = imgname.Replace("xxx", "");
            }

            imgname = imgname.Replace("yyyy", "" + DateTime.Now.Year);
            imgname = imgname.Replace("MM", string.Format("{0:D2}", DateTime.Now.Month));
            imgname = imgname.Replace("dd", string.Format("{0:D2}", DateTime.Now.Day));
            imgname = imgname.Replace("hh", string.Format("{0:D2}", DateTime.Now.Hour));
            imgname = imgname.Replace("mm", string.Format("{0:D2}", DateTime.Now.Minute));
            imgname = imgname.Replace("ss", string.Format("{0:D2}", DateTime.Now.Second));
            return imgname;
        }

        /// <summary>
        /// Saves the image now shown, with its crop and zoom, as a JPEG. On success it stores the
        /// photo counter and shows a toast. It is also reached from the camera SDK's snapshot event
        /// through btn_cameraSnapshot_onClicked.
        /// </summary>
        private void capture_Click(object sender, EventArgs e)
        {
            if (!checkotoscope()){
                return;
            }

            // The snapshot is the cropped frame from pictureBox1, so the saved photo matches what
            // the user sees; no frame has arrived yet if it is null.
            Bitmap original = getCameraSnapshot();
            if (original == null)
            {
                MessageBox.Show(LocRM.GetString("MSG_IMAGE_SAVE_FAILED"),
                                    LocRM.GetString("WARNING"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                return;
            }
           
            // Convert.ToInt32 turns a missing setting (null) into 0, so the first saved photo
            // stores 1.
            lastPictureFileNameNum = Convert.ToInt32(ConfigurationManager.AppSettings["pictureNameNum"]);
            lastPictureFileNameNum++;

            pictureName = imgSaveName();

            if (!Directory.Exists(sfd.SelectedPath))
            {
                Directory.CreateDirectory(sfd.SelectedPath);
            }

            // Photos saved within the same second get the same name when the pattern has no finer
            // part.
            pictureAddressFileName = Path.Combine(sfd.SelectedPath, pictureName + ".jpg");
            lastPictureFileName = pictureAddressFileName;
            try
            {
                original.Save(pictureAddressFileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                MessageBox.Show(LocRM.GetString("MSG_IMAGE_SAVE_FAILED"));
                return;
            }

            try
            {
                // The counter is written to the exe's own config file; RefreshSection makes the
                // next AppSettings read see the new value.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                KeyValueConfigurationCollection settings = config.AppSettings.Settings;
                if (settings["pictureNameNum"] == null)
                {
                    settings.Add("pictureNameNum", Convert.ToString(lastPictureFileNameNum));
                }
                else
                {
                    settings["pictureNameNum"].Value = Convert.ToString(lastPictureFileNameNum);
                }
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException ex)
            {
                Console.WriteLine(LocRM.GetString("MSG_SETTING_SAVE_FAILED"));
            }

            // Invoke runs makeToast on the window's thread, which the label and its parent control
            // need.
            this.Invoke(new ToastMakeDelegate(makeToast), new Object[] { pictureBox1, LocRM.GetString("MSG_IMAGE_SAVE_SUCCEED"), TOAST_DURATION });
        }

        /// <summary>
        /// When the item is not checked, it restarts the camera at its first capability and checks
        /// itself; a checked item does nothing.
        /// </summary>
        private void menuItem8_Click(object sender, EventArgs e)
        {
            if (!menuItem8.Checked)
            {
                cam.Stop();
                cam.VideoResolution = cam.VideoCapabilities[0];
                cam.Start();
                menuItem8.Checked = !menuItem8.Checked;          
            }
        }

        /// <summary>
        /// Moves to the next photo and wraps past the newest to the oldest.
        /// </summary>
        private void forward_Click(object sender, EventArgs e)
        {
            previewPictureNameNum++;
            if (previewPictureNameNum > previewPictureNameLastNum)
            {
                previewPictureNameNum = 0;
            }

            previewPictureName = Convert.ToString(pictureFileNameArrayList[previewPictureNameNum]);
            
            // Clearing pictureimage and the crop size makes showPicture load the new file at full
            // size.
            pictureimage = null;
            picturewidth = 0;
            pictureheight = 0;
            pictureZoomLevel = 1;
            showPicture();
        }

        /// <summary>
        /// Moves to the previous photo and wraps past the oldest to the newest, then reloads it at
        /// full size.
        /// </summary>
        private void reverse_Click(object sender, EventArgs e)
        {
            previewPictureNameNum--;
            if (previewPictureNameNum < 0)
            {
                previewPictureNameNum = previewPictureNameLastNum;
            }

            previewPictureName = Convert.ToString(pictureFileNameArrayList[previewPictureNameNum]);

            pictureimage = null;
            picturewidth = 0;
            pictureheight = 0;
            pictureZoomLevel = 1;
            showPicture();
        }

        private void setup_Click(object sender, EventArgs e)
        {

            panel_main.Hide();
            panel_setting.Show();

        }

        /// <summary>
        /// Undoes one zoomIn step by dividing by the same factor. For a 640-wide frame at step 4,
        /// it gives 175*8/4=350, then 350*8/5=560, then 560*8/7=640.
        /// </summary>
        private void zoomOut_Click(object sender, EventArgs e)
        {
            if (!checkotoscope())
            {
                return;
            }

            if (zoomLevel > 1)
            {
                zoomLevel--;
                width = (width * 8) / (8 - (zoomLevel * 3) / 2);
                height = (height * 8) / (8 - (zoomLevel * 3) / 2);
            }
        }

        private void Otoscope_Closing(object sender, EventArgs e)
        {
            // Releases the camera SDK and finishes a running recording before the process ends.
            unInitCamSDK();
            if (writer != null && writer.IsOpen)
            {
                writer.Close();
            }
            // The watcher and blink threads are created as foreground threads, so Exit is what
            // ends the process while they are still running.
            Environment.Exit(Environment.ExitCode);
        }


        delegate void ButtonClickDelegate(object sender, EventArgs e);
        /// <summary>
        /// Gate for camera actions; it returns the connection state kept by checkUSB and the
        /// watcher threads.
        /// </summary>
        bool checkotoscope()
        {
            if (isConnected)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a small modal dialog with a label, a text box pre-filled with Default, and OK and
        /// Cancel buttons. It returns the text on OK and null on Cancel or close, and the form is
        /// disposed in every case.
        /// </summary>
        private string InputBox(string Caption, string Hint, string Default)
        {
            Form form = new Form();
            form.MinimizeBox = false;
            form.MaximizeBox = false;

            form.StartPosition = FormStartPosition.CenterScreen;
            form.Width = 220;
            form.Height = 150;
            form.Text = Caption;


            Label lHint;
            lHint = new System.Windows.Forms.Label();
            lHint.Text = Hint;
            lHint.Left = 10;
            lHint.Top = 20;
            lHint.Parent = form;
            lHint.AutoSize = true;
            TextBox lText = new TextBox();
            lText.Left = 30;
            lText.Top = 45;
            lText.Width = 160;
            lText.Parent = form;
            lText.Text = Default;
            lText.SelectAll();

            Button bOk = new Button();
            bOk.Left = 30;
            bOk.Top = 80;
            bOk.Parent = form;
            bOk.Text = LocRM.GetString("VALUE_OK");
            // AcceptButton lets Enter confirm; the buttons' DialogResult values close the form and
            // decide what ShowDialog returns.
            form.AcceptButton = bOk;
            bOk.DialogResult = DialogResult.OK;

            Button bCancel = new Button();
            bCancel.Left = 120;
            bCancel.Top = 80;
            bCancel.Parent = form;
            bCancel.Text = LocRM.GetString("VALUE_CANCLE");
            bCancel.DialogResult = DialogResult.Cancel;

            try
            {
                if (form.ShowDialog() == DialogResult.OK)
                    return lText.Text;
                else
                    return null;
            }
            finally
            {
                form.Dispose();
            }
        }

        private delegate void ToastMakeDelegate(Control forForm, string msg, int duration);

        /// <summary>
        /// Shows msg in a grey label added to forForm and starts a one-shot timer that removes it
        /// after duration milliseconds. Any exception while building it is ignored, so a failed
        /// toast never stops the caller.
        /// </summary>
        void makeToast(Control forForm, string msg, int duration)
        {
            try
            {
                Label toastMsg = new Label();
                toastMsg.BackColor = Color.Gray;
                toastMsg.ForeColor = Color.White;
                toastMsg.AutoSize = true;
                toastMsg.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                toastMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;


                Point location = forForm.Location;
                Size size = forForm.Size;
                // The label's top-left corner is placed at forForm's Location plus half its width
                // and height.
                Point point = new System.Drawing.Point(location.X + (int)(size.Width * 0.5), location.Y + (int)(size.Height * 0.5));
                toastMsg.Location = point;
                toastMsg.Text = msg;
                forForm.Controls.Add(toastMsg);



                // System.Threading.Timer fires on a pool thread, so dismissToast marshals back
                // with Invoke. The label holds the timer, so that it is not collected before it fires.
                System.Threading.Timer timer = new System.Threading.Timer((object sender) =>
                {
                    dismissToast(toastMsg);
                });
                toastMsg.Tag = timer;

                // An infinite period makes the timer fire only once, after duration milliseconds.
                timer.Change(duration, Timeout.Infinite);
            }
            catch (Exception e)
            {
                //忽略
            }
        }


        private delegate void ToastDismissCallback(Control toast);


        /// <summary>
        /// Removes a toast label and disposes it, moving to the label's thread first when called
        /// from the timer thread. An exception from Invoke, such as when the form is already gone,
        /// is swallowed.
        /// </summary>
        void dismissToast(Control toast)
        {
            // A label without a parent has already been removed.
            if (toast == null || toast.Parent == null)
            {
                return;
            }

            if (toast.InvokeRequired)
            {
                ToastDismissCallback d = new ToastDismissCallback(dismissToast);
                try
                {
                    // Invoke calls this method again on the UI thread, where the else branch does
                    // the removal.
                    toast.Invoke(d, new object[] { toast });
                }
                catch (Exception e)
                {
                    toast = null;
                }
            }
            else
            {
                try
                {
                    toast.Parent.Controls.Remove(toast);
                    toast.Dispose();
                    toast = null;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Toast dismiss has exception: " + e.GetType().Name + "\nMessage: " + e.Message + "\nStackTrace" + e.StackTrace);
                }
            }
        }


        /// <summary>
        /// Returns a copy of the image in pictureBox1, or null before any frame has been shown. The
        /// copy stays valid after later frames replace the shown image.
        /// </summary>
        public Bitmap getCameraSnapshot()
        {
            lock (picture_lock_flag)
            {
                if (pictureBox1.Image == null)
                {
                    return null;
                }
                return (Bitmap)pictureBox1.Image.Clone();
            }
        }

        /// <summary>
        /// Loads the localized strings, lists the video devices, builds the controls and sets the
        /// save folder. Then it either opens the camera or starts the watcher thread, and finally
        /// shows only the main panel.
        /// </summary>
        public Otoscope()
        {
            // LocRM is static and is assigned on each construction; every message box in this form
            // reads its strings through it.
            LocRM = new ResourceManager("OtoscopeForWindows.Otoscope",
                               typeof(Otoscope).Assembly);

            // checkUSB below reads this list, so it has to be filled first.
            usbCams = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            InitializeComponent();

            sfd.SelectedPath = ConfigurationManager.AppSettings["address"] ?? MEDIA_DEFAULT_PATH;

            // With no device at start, watchForDisconnect sees checkUSB fail at once and
            // passes straight to watchForReconnect, which shows the not-found message.
            if (!checkUSB())
            {
                Thread thread = new Thread(watchForDisconnect);
                thread.Start();
            }
            else
            {
                // Initialize opens the camera and starts watchForDisconnect itself.
                Initialize();
            }
            panel_preview.Hide();
            panel_setting.Hide();
        }

        /// <summary>
        /// Opens the matching camera, hooks its frame event, picks the first capability and sets
        /// exposure. It then builds both resolution menus and always starts watchForDisconnect.
        /// Both the constructor and watchForReconnect call it.
        /// </summary>
        private void Initialize()
        {
            for (int i = 0; i < usbCams.Count; i++)
            {
                // Matched in either letter case, as checkUSB accepts both.
                if (usbCams[i].MonikerString.ToLowerInvariant().Contains("vid_058f") && usbCams[i].MonikerString.ToLowerInvariant().Contains("pid_3823"))
                {
                    cam = new VideoCaptureDevice(usbCams[i].MonikerString);
                    break;
                }
            }

            // isFirstTime is still set when no frame came after the last open; in that case the
            // SDK setup is skipped.
            if (!isFirstTime){
                initCamSDK();
            }

            if (isConnected)
            {

                try
                {
                    cam.NewFrame += new NewFrameEventHandler(cam_NewFrame);
                    // Both the live feed and the photo size start at the first capability the
                    // device reports.
                    cam.VideoResolution = cam.VideoCapabilities[0];
                    this.pictureresolutionwidth = cam.VideoCapabilities[0].FrameSize.Width;
                    this.pictureresolutionheight = cam.VideoCapabilities[0].FrameSize.Height;

                    this.resolutionVideoWidth = cam.VideoResolution.FrameSize.Width;
                    this.resolutionVideoHeight = cam.VideoResolution.FrameSize.Height;
                    // A camera plugged back in starts again at this size, so crop and zoom start over.
                    width = 0;
                    height = 0;
                    zoomLevel = 1;

                }
                catch (Exception e1)
                {
                    //if open fail
                    MessageBox.Show("here has wrong 2");
                }

                // Starting the device makes NewFrame fire on the camera's own thread.
                cam.Start();

                if (null != cam)
                {
                    setCamera();
                }

                //set powerlineFrequency
                isFirstTime = true;

                //Add Resolution Menu
                videoCapabilitiesLength = cam.VideoCapabilities.Length;

                pictureResolutionItems = new MenuItem[videoCapabilitiesLength];
                videoResolutionItems = new MenuItem[videoCapabilitiesLength];

                // The comparer takes the second item's area first, so larger frame areas (width
                // times height) sort ahead of smaller ones.
                Array.Sort(cam.VideoCapabilities, Comparer<VideoCapabilities>.Create((i1, i2) => (i2.FrameSize.Width * i2.FrameSize.Height).CompareTo(i1.FrameSize.Width * i1.FrameSize.Height)));

                for (int i = 0; i < videoCapabilitiesLength; i++)
                {
                    videoResolutionItems[i] = new MenuItem();
                    videoResolutionItems[i].Click += new EventHandler(videoResolutionItem_Click);
                    videoResolutionItems[i].OwnerDraw = true;
                    videoResolutionItems[i].DrawItem += new DrawItemEventHandler(menuItem_DrawItem);
                    videoResolutionItems[i].MeasureItem += new MeasureItemEventHandler(item_MeasureItem);
                    // The item text is the frame size, for example "1280 x 720".
                    videoResolutionItems[i].Text = cam.VideoCapabilities[i].FrameSize.Width + " x " + cam.VideoCapabilities[i].FrameSize.Height;
                }

                for (int i = 0; i < pictureResolutionItems.Length; i++)
                {
                    pictureResolutionItems[i] = new MenuItem();

                    pictureResolutionItems[i].Click += new EventHandler(pictureResolutionItem_Click);
                    pictureResolutionItems[i].OwnerDraw = true;
                    pictureResolutionItems[i].DrawItem += new DrawItemEventHandler(menuItem_DrawItem);
                    pictureResolutionItems[i].MeasureItem += new MeasureItemEventHandler(item_MeasureItem);
                    pictureResolutionItems[i].Text = cam.VideoCapabilities[i].FrameSize.Width + " x " + cam.VideoCapabilities[i].FrameSize.Height;

                }

                // The checks mark which item is current; a click in videoResolutionItem_Click or
                // pictureResolutionItem_Click moves them.
                videoResolutionItems[1].Checked = true;
                // The menus are cleared first, so a reconnect does not add a second set of items.
                videoResolutionMenu.MenuItems.Clear();
                videoResolutionMenu.MenuItems.AddRange(videoResolutionItems);
                videoResolutionMenu2.MenuItems.Clear();

                pictureResolutionItems[0].Checked = true;
                pictureResolutionMenu.MenuItems.Clear();
                pictureResolutionMenu.MenuItems.AddRange(pictureResolutionItems);

            }

            Thread thread = new Thread(watchForDisconnect);
            thread.Start();
        }

        /// <summary>
        /// Every owner-drawn resolution item is measured at 200 by 40 pixels.
        /// </summary>
        private void item_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemWidth = 200;
            e.ItemHeight = 40;
        }

        /// <summary>
        /// Paints an owner-drawn item: the highlight or menu background, a checkmark in a square as
        /// tall as the item at its left edge, and the text to the right of that square in a
        /// 30-pixel serif font. The font is made and disposed on every paint.
        /// </summary>
        private void menuItem_DrawItem(object sender, DrawItemEventArgs e)
        {
            Rectangle bmpRect = e.Bounds;
            bmpRect.Width = bmpRect.Height;
            string text = ((MenuItem)sender).Text;
            Brush brush = Brushes.Black;
            Font font = new Font(FontFamily.GenericSerif, 30, GraphicsUnit.Pixel);
            if ((e.State & DrawItemState.Selected) != 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Menu, e.Bounds);
            }
            if ((e.State & DrawItemState.Checked) != 0)
            {
                ControlPaint.DrawMenuGlyph(e.Graphics, bmpRect, MenuGlyph.Checkmark, System.Drawing.Color.Black, System.Drawing.Color.Transparent);
            }

            e.Graphics.DrawString(text, font, brush, e.Bounds.X + bmpRect.Width, e.Bounds.Y);
            font.Dispose();
        }

        //camera event
        private void cam_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            //set powerlineFrequency
            if (isFirstTime)
            {
                isFirstTime = false;
                global::Otoscope.PowerlineFrequency.set(1);
            }

            if (writer != null && writer.IsOpen)
            {
                try
                {
                    // Frames are written at their full size; the crop below only affects what is
                    // shown.
                    writer.WriteVideoFrame(eventArgs.Frame);
                }
                catch (Exception e1)
                {
                    Console.WriteLine(e1.GetType().Name + e1.Message + e1.HelpLink);
                }

                // Stopping a recording only clears isRecording. The file is closed here, on the
                // next frame that arrives, written or not (one of another size is refused).
                if (!isRecording)
                {
                    writer.Close();
                }
            }

            // While saved photos are being reviewed, live frames must not overwrite pictureBox1.
            // Frames that come before the window is made are not shown.
            if (!isimageReviewing && pictureBox1.IsHandleCreated)
            {
                try
                {
                    if (height == 0 && width == 0)
                    {
                        // After a reset (both values 0), the crop takes the size of this frame, so
                        // the first frame shows uncropped and the zoom steps work from the real
                        // frame size.
                        height = eventArgs.Frame.Height;
                        width = eventArgs.Frame.Width;
                    }

                    // The crop is centred: a 640 by 480 frame with a 560 by 420 crop starts at
                    // (40, 30).
                    Rectangle cloneRect = new Rectangle((eventArgs.Frame.Width - width) / 2,
                                                         (eventArgs.Frame.Height - height) / 2,
                                                          width,
                                                          height);
                    // The clone holds its own pixels, so it outlives the frame buffer that the
                    // event passes in.
                    Image frame = eventArgs.Frame.Clone(cloneRect, eventArgs.Frame.PixelFormat);
                    // The picture box is changed on its own thread: changed from this one, it races
                    // its own painting under Mono. A review that began meanwhile keeps its photo.
                    pictureBox1.BeginInvoke((MethodInvoker)delegate
                    {
                        if (!isimageReviewing)
                        {
                            pictureBox1.Image = frame;
                        }
                    });

                }
                catch (Exception e1)
                {
                    Console.WriteLine(e1.GetType().Name);
                }
            }
        }
        //取图像
        void showPicture()
        {
            if (pictureimage == null)
            {
                // Reloading from disk each time means zoom steps always crop from the full photo,
                // not from an earlier crop.
                pictureimage = new Bitmap(previewPictureName);
                if (picturewidth == 0 && pictureheight == 0)
                {
                    picturewidth = pictureimage.Width;
                    pictureheight = pictureimage.Height;
                }

                Rectangle cloneRect = new Rectangle((pictureimage.Width - picturewidth) / 2,
                                                        (pictureimage.Height - pictureheight) / 2,
                                                        picturewidth,
                                                        pictureheight);
                Bitmap newimg = pictureimage.Clone(cloneRect, pictureimage.PixelFormat);
                // The clone holds its own pixels, so the file is let go at once.
                pictureimage.Dispose();
                pictureBox1.Image = newimg;
            }
        }

        /// <summary>
        /// Switches the live and recording resolution to the clicked capability. The camera is
        /// restarted, and the crop and zoom are reset so the next frame sets their size.
        /// </summary>
        private void videoResolutionItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < videoCapabilitiesLength; i++)
            {
                videoResolutionItems[i].Checked = false;
            }

            // Index is the item's position in its menu, which matches its array index and the
            // capability index because AddRange kept the order.
            int idx = ((MenuItem)sender).Index;
            videoResolutionItems[idx].Checked = true;

            cam.Stop();
            this.resolutionVideoWidth = cam.VideoCapabilities[idx].FrameSize.Width;
            this.resolutionVideoHeight = cam.VideoCapabilities[idx].FrameSize.Height;
            cam.VideoResolution = cam.VideoCapabilities[idx];

            // A size of 0 by 0 makes cam_NewFrame take the next frame's size, so the old crop is
            // not applied to frames of the new size.
            cam.Start(); width = 0;
            height = 0;
            zoomLevel = 1;
        }

        /// <summary>
        /// Sets the device's snapshot resolution to the clicked capability and restarts the camera.
        /// Live crop and zoom are reset as for the video menu.
        /// </summary>
        private void pictureResolutionItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < videoCapabilitiesLength; i++)
            {
                pictureResolutionItems[i].Checked = false;
            }

            int idx = ((MenuItem)sender).Index;
            pictureResolutionItems[idx].Checked = true;

            cam.Stop();
            this.pictureresolutionwidth = cam.VideoCapabilities[idx].FrameSize.Width;
            this.pictureresolutionheight = cam.VideoCapabilities[idx].FrameSize.Height;
            cam.SnapshotResolution = cam.VideoCapabilities[idx];

            cam.Start(); width = 0;
            height = 0;
            zoomLevel = 1;
            pictureimage = null;
        }

        /// <summary>
        /// Stops the capture device before the base close logic runs, so no more frames arrive
        /// while the form closes.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (null != cam)
            {
                cam.Stop();
            }

            base.OnClosing(e);
        }
        /// <summary>
        /// Checks the device list again and, when the camera is there, creates the camera SDK once
        /// and routes its snapshot button to a photo capture. It also clears isShown, so a later
        /// loss is reported again.
        /// </summary>
        void initCamSDK(){

            checkUSB();
            if (isConnected) {
                if (camSDK == null) {
                    camSDK = new ACamSDK();
                    // The handler is attached only when the object is created, so a second call
                    // does not hook the handler twice.
                    camSDK.onClicked += new ACamSDK.snapBtnClickHandler(btn_cameraSnapshot_onClicked);
                }
                isShown = false;
            }
        }

        public void unInitCamSDK(){
            if (camSDK != null) {
                camSDK.unInitCamSDK();
                camSDK = null;
            }
        }

        /// <summary>
        /// The SDK event may fire on another thread; Invoke runs capture_Click on the window's
        /// thread, with null sender and null event arguments.
        /// </summary>
        private void btn_cameraSnapshot_onClicked(object sender, EventArgs e) {
            this.Invoke(new ButtonClickDelegate(capture_Click), new object[2]);
        }

        /// <summary>
        /// Looks for a moniker that contains both the vid_058f and pid_3823 substrings, in either
        /// letter case. It sets isConnected to match on a hit, and to false after a non-matching
        /// last entry. With an empty list, it returns false and leaves isConnected unchanged.
        /// </summary>
        bool checkUSB()
        {
            bool result = false;
            for (int i = 0; i < usbCams.Count; i++)
            {
                    if (usbCams[i].MonikerString.Contains("vid_058f") ||
                        usbCams[i].MonikerString.Contains("VID_058F"))
                    {
                        if (usbCams[i].MonikerString.Contains("pid_3823") ||
                            usbCams[i].MonikerString.Contains("PID_3823"))
                        {
                            isConnected = true;
                            result = true;
                            break;
                        }
                    }
                    isConnected = false;
                    result = false;
            }
            return result;
        }
        private void setCamera()
        {
            // Starts exposure in manual mode at -4, the same value as trackBar1's starting
            // position.
            cam.SetCameraProperty(CameraControlProperty.Exposure, -4, CameraControlFlags.Manual);
        }

        /// <summary>
        /// Leaves review mode; clearing isimageReviewing lets live frames reach pictureBox1 again.
        /// </summary>
        private void btn_return_onClicked(object sender, EventArgs e)
        {
            panel_main.Show();
            panel_preview.Hide();
            isimageReviewing = false;
        }

        private void btn_return2_onClicked(object sender, EventArgs e)
        {
            panel_main.Show();
            panel_setting.Hide();
        }

        private void btn_zoom_in_onClicked(object sender, EventArgs e)
        {
            if (pictureZoomLevel <= 3)
            {
                // Same step factors as the live zoom (7/8, 5/8, 4/8), applied to the photo's crop
                // before it is reloaded from disk.
                picturewidth = (picturewidth * (8 - ((pictureZoomLevel * 3) / 2))) / 8;
                pictureheight = (pictureheight * (8 - ((pictureZoomLevel * 3) / 2))) / 8;
                pictureimage = null;
                pictureZoomLevel++;
                showPicture();
            }
        }

        private void btn_zoom_out_onClicked(object sender, EventArgs e)
        {

            if (pictureZoomLevel >= 2)
            {
                pictureZoomLevel--;
                // Divides by the factor of the step just left; a 4000-wide photo goes 4000, 3500,
                // 2187, 1093 when zooming in, and 1093, 2186, 3498, 3997 when zooming back out,
                // because of integer division.
                picturewidth = (picturewidth * 8) / (8 - (pictureZoomLevel * 3) / 2);
                pictureheight = (pictureheight * 8) / (8 - (pictureZoomLevel * 3) / 2);
                pictureimage = null;
                showPicture();
            }
        }

        private void btn_formate_onClicked(object sender, EventArgs e)
        {
            // The current pattern, or the default "yyyyMMdd_hhmmss_xxx", is offered for editing;
            // Cancel returns null, which brings back plain timestamp names.
            String imgsavename = pictureNamePattern == null ? "yyyyMMdd_hhmmss_xxx" : pictureNamePattern;
            pictureNamePattern = InputBox(LocRM.GetString("VALUE_IMAGE_TITLE"), LocRM.GetString("VALUE_IMAGE_FORMAT"), imgsavename);
        }

        private void btn_save_onClicked(object sender, EventArgs e)
        {
            // The dialog's result is not checked; on cancel SelectedPath keeps its old value, and
            // that value is saved again.
            sfd.ShowDialog();
            try
            {
                // Saved under the "address" key, which the constructor reads at the next start.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                KeyValueConfigurationCollection settings = config.AppSettings.Settings;
                if (settings["address"] == null)
                {
                    settings.Add("address", sfd.SelectedPath);
                }
                else
                {
                    settings["address"].Value = sfd.SelectedPath;
                }

                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException ex)
            {
                Console.WriteLine(LocRM.GetString("MSG_SETTING_SAVE_FAILED"));
            }
        }

        private void btn_videoResolution_onClicked(object sender, EventArgs e)
        {
            // The menu opens 260 pixels to the left of the button, at the height of the button's Y
            // position.
            videoResolutionMenu.Show(btn_videoResolution, new Point(-260, btn_videoResolution.Location.Y));
        }

        private void btn_pictureResolution_onClicked(object sender, EventArgs e)
        {
            pictureResolutionMenu.Show(btn_pictureResolution, new Point(-260, btn_pictureResolution.Location.Y));
        }

        private void videoResolutionMenu_Popup(object sender, EventArgs e)
        {
        }

        private void Otoscope_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sets manual exposure to the slider's value, which the designer limits to -7 through -2.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            if (!checkotoscope())
            {
                return;
            }
            cam.SetCameraProperty(CameraControlProperty.Exposure, trackBar1.Value, CameraControlFlags.Manual);
        }



    }

}

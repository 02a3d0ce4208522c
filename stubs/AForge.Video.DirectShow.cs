// Stand-in for the AForge.Video.DirectShow library, which no registry here serves, and for
// Windows' DirectShow capture behind it: it lists and runs the stand-in camera (StandInCamera.cs).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using AForge.Video;
using StandIns;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = StandInCamera.VideoInputDevice;
    }

    public class FilterInfo
    {
        public FilterInfo(string monikerString)
        {
            MonikerString = monikerString;
        }

        public string MonikerString { get; private set; }
    }

    public class FilterInfoCollection
    {
        private readonly string[] monikers;

        public FilterInfoCollection(Guid category)
        {
            monikers = StandInCamera.Enumerate(category);
        }

        public int Count
        {
            get { return monikers.Length; }
        }

        public FilterInfo this[int index]
        {
            get { return new FilterInfo(monikers[index]); }
        }
    }

    public class VideoCapabilities
    {
        public VideoCapabilities(int width, int height)
        {
            FrameSize = new Size(width, height);
        }

        public Size FrameSize { get; private set; }
    }

    public enum CameraControlProperty
    {
        Exposure
    }

    [Flags]
    public enum CameraControlFlags
    {
        Manual = 2
    }

    /// <summary>
    /// While started and connected, raises NewFrame 20 times a second on its own thread with a new
    /// picture of VideoResolution's size, disposed once the handlers return. An unplugged camera
    /// stops delivering frames and this device does not resume.
    /// </summary>
    public class VideoCaptureDevice
    {
        private readonly VideoCapabilities[] capabilities =
        {
            new VideoCapabilities(640, 480), new VideoCapabilities(1280, 720), new VideoCapabilities(320, 240)
        };
        private Thread thread;
        private volatile bool stopping;

        public VideoCaptureDevice(string deviceMoniker)
        {
            // The moniker is ignored and the resolution starts at the first fixed size; AForge
            // opens the device the moniker names and leaves VideoResolution null, meaning the
            // camera's default.
            VideoResolution = capabilities[0];
        }

        public event NewFrameEventHandler NewFrame;

        public VideoCapabilities[] VideoCapabilities
        {
            get { return capabilities; }
        }

        public VideoCapabilities VideoResolution { get; set; }

        public VideoCapabilities SnapshotResolution { get; set; }

        public void Start()
        {
            if (thread == null)
            {
                stopping = false;
                thread = new Thread(deliverFrames) { IsBackground = true };
                thread.Start();
            }
        }

        public void Stop()
        {
            if (thread != null)
            {
                stopping = true;
                if (thread != Thread.CurrentThread)
                {
                    thread.Join();
                }
                thread = null;
            }
        }

        public void SetCameraProperty(CameraControlProperty property, int value, CameraControlFlags controlFlags)
        {
            // Only value is used: property and flags are ignored and nothing is returned, whereas
            // AForge applies the given property and returns whether it succeeded.
            StandInCamera.Exposure = value;
        }

        private void deliverFrames()
        {
            Stopwatch clock = Stopwatch.StartNew();
            for (int number = 1; !stopping && StandInCamera.Connected; number++)
            {
                using (Bitmap frame = StandInCamera.Frame(VideoResolution.FrameSize, number))
                {
                    NewFrameEventHandler handler = NewFrame;
                    if (handler != null)
                    {
                        handler(this, new NewFrameEventArgs(frame));
                    }
                }
                int wait = number * 50 - (int)clock.ElapsedMilliseconds;
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
        }
    }
}

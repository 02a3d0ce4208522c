// Stand-in for the AForge.Video library, which no registry here serves: the frame event that
// VideoCaptureDevice raises for the stand-in camera (StandInCamera.cs).
using System;
using System.Drawing;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; private set; }
    }
}

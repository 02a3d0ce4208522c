// Stand-in for the AForge.Video.FFMPEG library, which no registry here serves (and whose real
// build is a Windows-only mixed-mode assembly): it hands the frames to Debian's ffmpeg program,
// which encodes them as MPEG-4 into an .mp4 file.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace AForge.Video.FFMPEG
{
    public enum VideoCodec
    {
        MPEG4
    }

    public class VideoFileWriter
    {
        private Process ffmpeg;
        private Size size;

        public bool IsOpen
        {
            get { return ffmpeg != null; }
        }

        /// <summary>
        /// Starts ffmpeg reading raw 24-bit frames of this size from its standard input.
        /// </summary>
        public void Open(string fileName, int width, int height, int frameRate, VideoCodec codec, int bitRate)
        {
            size = new Size(width, height);
            ProcessStartInfo start = new ProcessStartInfo("ffmpeg", string.Format(
                "-loglevel error -y -f rawvideo -pix_fmt bgr24 -s {0}x{1} -r {2} -i - -c:v mpeg4 -b:v {3} \"file:{4}\"",
                width, height, frameRate, bitRate, fileName));
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            ffmpeg = Process.Start(start);
        }

        /// <summary>
        /// Writes the frame's pixel rows, without the bitmap's stride padding.
        /// </summary>
        public void WriteVideoFrame(Bitmap frame)
        {
            if (frame.Size != size)
            {
                throw new ArgumentException("The frame is " + frame.Width + "x" + frame.Height + ", the video " + size.Width + "x" + size.Height + ".");
            }
            BitmapData data = frame.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                byte[] row = new byte[size.Width * 3];
                Stream input = ffmpeg.StandardInput.BaseStream;
                for (int y = 0; y < size.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    input.Write(row, 0, row.Length);
                }
            }
            finally
            {
                frame.UnlockBits(data);
            }
        }

        /// <summary>
        /// Ends ffmpeg's input and waits until it has written the file.
        /// </summary>
        public void Close()
        {
            ffmpeg.StandardInput.Close();
            ffmpeg.WaitForExit();
            ffmpeg = null;
        }
    }
}

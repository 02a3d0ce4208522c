// Stand-in for the USB otoscope camera itself (vid_058f, pid_3823): no device is attached here, so
// the stand-ins of AForge.Video, AForge.Video.DirectShow and DirectShowLib in this folder all
// speak for this one virtual camera. Files in the folder named by SCOPE_STANDIN_DIR set its state:
// "unplugged" disconnects it, "pressed" holds its snapshot button down (read by ACamDll.c),
// "capitals" lists its device name in capitals, as some Windows drivers do.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace StandIns
{
    public static class StandInCamera
    {
        public const string Moniker = @"@device:pnp:\\?\usb#vid_058f&pid_3823&mi_00#7&1f0a5c2&0&0000#{65e8773d-8f56-11d0-a3b9-00a0c9147fe6}\global";
        public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");

        /// <summary>The exposure last set on the camera, -7 (dark) to -2 (bright).</summary>
        public static int Exposure = -4;
        /// <summary>The power-line frequency value last written to the camera's property set.</summary>
        public static int PowerlineFrequency;

        public static bool Connected
        {
            get { return !Has("unplugged"); }
        }

        /// <summary>Whether a file of this name sets the camera's state.</summary>
        private static bool Has(string name)
        {
            string dir = Environment.GetEnvironmentVariable("SCOPE_STANDIN_DIR");
            return dir != null && File.Exists(Path.Combine(dir, name));
        }

        /// <summary>
        /// Lists the camera under the video input category while it is connected. An enumeration
        /// takes some tens of milliseconds, as on Windows.
        /// </summary>
        public static string[] Enumerate(Guid category)
        {
            Thread.Sleep(30);
            string moniker = Has("capitals") ? Moniker.ToUpperInvariant() : Moniker;
            return category == VideoInputDevice && Connected ? new[] { moniker } : new string[0];
        }

        /// <summary>
        /// Draws a picture of the given size: rings and a cross around the centre, so that a crop
        /// can be seen, and a dot that goes round once in 100 frames, brighter for a higher
        /// exposure. It draws no text: libgdiplus is not safe for text on two threads at once.
        /// </summary>
        public static Bitmap Frame(Size size, int number)
        {
            Bitmap frame = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            int level = 40 + (Exposure + 7) * 40;
            using (Graphics g = Graphics.FromImage(frame))
            using (Pen pen = new Pen(Color.FromArgb(Math.Min(255, level + 50), level / 2, level / 3), 3))
            {
                g.Clear(Color.FromArgb(level, level * 2 / 3, level / 2));
                int cx = size.Width / 2, cy = size.Height / 2;
                for (int r = 20; r < cx + cy; r += 40)
                {
                    g.DrawEllipse(pen, cx - r, cy - r, 2 * r, 2 * r);
                }
                g.DrawLine(pen, cx, 0, cx, size.Height);
                g.DrawLine(pen, 0, cy, size.Width, cy);
                double angle = number * Math.PI / 50;
                g.FillEllipse(Brushes.White, cx + (int)(100 * Math.Cos(angle)) - 8, cy + (int)(100 * Math.Sin(angle)) - 8, 16, 16);
            }
            return frame;
        }
    }
}

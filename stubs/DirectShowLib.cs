// Stand-in for the DirectShowLib library, which no registry here serves, and for the COM
// objects of Windows' DirectShow behind it: the stand-in camera's filter takes the video
// proc-amp property write that PowerlineFrequency makes (StandInCamera.cs).
using System;
using System.Runtime.InteropServices;
using StandIns;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = StandInCamera.VideoInputDevice;
    }

    public interface IBaseFilter
    {
    }

    public interface IAMVideoProcAmp
    {
    }

    public interface IKsPropertySet
    {
        int Set(Guid guidPropSet, int dwPropID, IntPtr pInstanceData, int cbInstanceData, IntPtr pPropData, int cbPropData);
    }

    public class DsDevice
    {
        public DeviceMoniker Mon { get; private set; }

        public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
        {
            return Array.ConvertAll(StandInCamera.Enumerate(filterCategory), m => new DsDevice { Mon = new DeviceMoniker() });
        }
    }

    public class DeviceMoniker
    {
        public void BindToObject(object pbc, object pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            ppvResult = new CaptureFilter();
        }
    }

    /// <summary>
    /// The camera's filter. A property's data starts with its 24-byte header; the value follows.
    /// </summary>
    class CaptureFilter : IBaseFilter, IKsPropertySet
    {
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        public int Set(Guid guidPropSet, int dwPropID, IntPtr pInstanceData, int cbInstanceData, IntPtr pPropData, int cbPropData)
        {
            if (cbPropData < 28)
            {
                return E_INVALIDARG;
            }
            StandInCamera.PowerlineFrequency = Marshal.ReadInt32(pPropData, 24);
            Console.WriteLine("Stand-in camera: property " + dwPropID + " set to " + StandInCamera.PowerlineFrequency);
            return 0;
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
            {
                throw new COMException("HRESULT 0x" + hr.ToString("X8"), hr);
            }
        }
    }
}

/*
 * Writes a power-line frequency setting to the first video input device through DirectShow's
 * kernel-streaming property interface. set gets the device filter from getCaptureDevice and casts
 * it to IKsPropertySet. It marshals a video proc-amp structure holding the requested index into
 * zeroed unmanaged memory and passes it, with a zeroed instance buffer, to Set. A failing HRESULT
 * becomes an exception, and both buffers are freed in finally.
 */
using System;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace Otoscope
{
    class PowerlineFrequency
    {
        /// <summary>
        /// Property id passed to Set together with the IAMVideoProcAmp GUID as the property-set
        /// identifier.
        /// </summary>
        private const int KSPROPERTY_VIDEOPROCAMP_POWERLINE_FREQUENCY = 13;

        [StructLayout(LayoutKind.Sequential)]
        class KsProperty
        {
            public Guid guid;
            public int id;
            public int flags;
        }

        [StructLayout(LayoutKind.Sequential)]
        class KSPROPERTY_VIDEOPROCAMP_S
        {
            public KsProperty property;
            public int value;
            public int flags;
            public int capabilities;
        }

        private static IntPtr allocAndZeroMemory(int iSize)
        {
            // AllocCoTaskMem does not clear memory, so each byte is written to zero one at a time
            // before use.
            IntPtr p = Marshal.AllocCoTaskMem(iSize);
            for (int i = 0; i < iSize; i++)
            {
                Marshal.WriteByte(p, i, (byte)0);
            }
            return p;
        }

        public static void set(int frequencyIndex)
        {
            IntPtr pBuffer = IntPtr.Zero;
            IntPtr pVideoProcAmp = IntPtr.Zero;

            // The COM cast queries the filter for IKsPropertySet and throws InvalidCastException
            // if the device lacks it.
            IKsPropertySet pPropertySet = (IKsPropertySet)getCaptureDevice();

            KSPROPERTY_VIDEOPROCAMP_S pVideoProcAmp_S = new KSPROPERTY_VIDEOPROCAMP_S();

            // Obtain required memory and reset its content (to avoid invalid data).
            int cbSupportDataSize = Marshal.SizeOf(typeof(KsProperty));
            // The data buffer is four bytes larger than the marshalled structure, and that larger
            // size is the length passed to Set.
            int cbVideoProcAmp = Marshal.SizeOf(typeof(KSPROPERTY_VIDEOPROCAMP_S)) + 4;

            try
            {
                pBuffer = allocAndZeroMemory(cbSupportDataSize);
                pVideoProcAmp = allocAndZeroMemory(cbVideoProcAmp);

                // Only value is assigned, so the structure's flags and capabilities stay zero.
                pVideoProcAmp_S.value = frequencyIndex;

                // fDeleteOld is false because the buffer is freshly allocated and holds no earlier
                // structure to release.
                Marshal.StructureToPtr(pVideoProcAmp_S, pVideoProcAmp, false);

                // Set the power line value.
                DsError.ThrowExceptionForHR(pPropertySet.Set(
                        typeof(IAMVideoProcAmp).GUID,
                        KSPROPERTY_VIDEOPROCAMP_POWERLINE_FREQUENCY, pBuffer, cbSupportDataSize,
                        pVideoProcAmp, cbVideoProcAmp));
            }
            finally
            {
                // If the first allocation throws, both pointers are still Zero and nothing is
                // freed.
                if (pBuffer != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(pBuffer);
                }
                if (pVideoProcAmp != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(pVideoProcAmp);
                }
            }
        }

        private static IBaseFilter getCaptureDevice()
        {
            // Takes the first device in the video input category; indexing an empty list throws.
            DsDevice device = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice)[0];

            object obj;
            Guid filterInterface = typeof(IBaseFilter).GUID;
            device.Mon.BindToObject(null, null, ref filterInterface, out obj);
            return (IBaseFilter)obj;
        }
    }
}

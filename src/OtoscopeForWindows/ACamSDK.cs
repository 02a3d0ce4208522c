/*
 * Wraps a native camera library to check the connected device's identity, switch its flash lamp
 * and report presses of its hardware button. The constructor initialises the library and starts a
 * background thread that repeatedly polls the ISP register at 0x20 with no delay and raises
 * onClicked once per press. unInitCamSDK stops that thread and releases the library.
 * procReadFromISP and the lamp's read-modify-write sequences share one lock, so polling reads
 * never fall between a lamp method's steps. isOnlyProcduce accepts a device only when its vendor
 * and product ids and four ISP bytes match fixed values.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace OtoscopeForWindows
{
    class ACamSDK
    {

        [DllImport("ACamDll.dll", EntryPoint = "ALC_Initialization")]
        private static extern INITIALIZATION ALC_Initialization();
        [DllImport("ACamDll.dll", EntryPoint = "ALC_UnInitialization")]
        private static extern bool ALC_UnInitialization();
        [DllImport("ACamDll.dll", EntryPoint = "ALC_SetDeviceIdx")]
        private static extern bool ALC_SetDeviceIdx(int nIdx);

        [DllImport("ACamDll.dll", EntryPoint = "ALC_ProcWriteToISP")]
        private static extern unsafe bool ALC_ProcWriteToISP(ushort wAddr, ushort length, byte* pValue);
        [DllImport("ACamDll.dll", EntryPoint = "ALC_ProcReadFromISP", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe bool ALC_ProcReadFromISP(ushort wAddr, ushort length, byte* pValue);

        [DllImport("ACamDll.dll", EntryPoint = "ALC_ProcWriteToI2C")]
        private static extern unsafe bool ALC_ProcWriteToI2C(ushort wAddr, byte length, byte* buff);

        [DllImport("ACamDll.dll", EntryPoint = "ALC_ProcReadFromI2C")]
        private static extern unsafe bool ALC_ProcReadFromI2C(ushort wAddr, byte length, byte* buff);

        [DllImport("ACamDll.dll", EntryPoint = "ALC_GetFirmwareVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe bool ALC_GetFirmwareVersion(byte* pRomVersion);


        [DllImport("ACamDll.dll", EntryPoint = "ALC_GetSensorSettingVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe bool ALC_GetSensorSettingVersion(byte* SettingVer);

        [DllImport("ACamDll.dll", EntryPoint = "ALC_GetPIDVID", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe bool ALC_GetPIDVID(short* VID, short* PID);

        /// <summary>
        /// Only SUCCEED enables polling; the later members count up from 1290, so MORE_DEVICE is
        /// 1291 and FAILED is 1292.
        /// </summary>
        enum INITIALIZATION
        {
            SUCCEED = 0,
            NOT_FOUND = 1290,
            MORE_DEVICE,
            FAILED,
        }

        /// <summary>
        /// ISP addresses read by checkHideCode; each is compared with the HC_VALUE member of the
        /// same name.
        /// </summary>
        enum HC_KEY
        {
            HC_C = 0xb8c,
            HC_D = 0xb8d,
            HC_E = 0xb8e,
            HC_F = 0xb8f,
        }

        enum HC_VALUE
        {
            HC_C = 85,
            HC_D = 69,
            HC_E = 67,
            HC_F = 77
        }

        /// <summary>
        /// Each ON value is 64 more than its OFF counterpart (69 vs 5, 85 vs 21). That is the 0x40
        /// bit the lamp methods set at 0x20, which is also BUTTON_ADDR, so a reading carries the
        /// lamp state and both variants must be matched.
        /// </summary>
        enum BTN_VALUE
        {
            FLASH_ON_PRESS = 69,
            FLASH_ON_NORMAL = 85,
            FLASH_OFF_PRESS = 5,
            FLASH_OFF_NORMAL = 21
        }

        /// <summary>
        /// Loop condition for the polling thread; set true only after successful initialisation, so
        /// after a failure the thread ends at once.
        /// </summary>
        private bool isChecking;
        private Thread checkBtnClickThread;
        public delegate void snapBtnClickHandler(Object sender, EventArgs e);
        /// <summary>
        /// Raised on the polling thread with null sender and arguments; handlers that touch UI must
        /// marshal back themselves.
        /// </summary>
        public event snapBtnClickHandler onClicked;
        private const ushort P_VID = 0x58f;
        private const ushort P_PID = 0x3823;
        private const ushort LED_LOC = 0x20;
        private const ushort LED_DIREC = 0x22;
        private const ushort BUTTON_ADDR = 0x20;
        private object lockFlag = new object();
        /// <summary>
        /// Records the last lamp method called, not a value read back from hardware.
        /// </summary>
        private bool flashLampIsOn;

        public ACamSDK()
        {
            initCamSDK();
        }

        private void initCamSDK()
        {
            INITIALIZATION result = ALC_Initialization();
            if (result == INITIALIZATION.SUCCEED)
            {
                Console.WriteLine("Version: " + getFrmVersion().ToString("X02"));
                Console.WriteLine("Sensor : " + getSensorSettingVersion().ToString("X02"));
                isChecking = true;
            }
            // The thread is started whatever the initialisation result.
            checkBtnClickThread = new Thread(checkBtnClickTimer);
            checkBtnClickThread.Start();
        }

        public bool unInitCamSDK()
        {
            isChecking = false;
            // Clearing isChecking lets the loop finish on its own; Abort ends it if it is still
            // running.
            if (checkBtnClickThread.IsAlive)
            {
                checkBtnClickThread.Abort();
                checkBtnClickThread = null;
            }
            return ALC_UnInitialization();
        }

        /// <summary>
        /// The native call's result is not checked; rByte starts at 0, which is returned if the
        /// library does not write it.
        /// </summary>
        private unsafe byte procReadFromISP(ushort wAddr)
        {
            lock (lockFlag)
            {
                byte rByte = 0x00;
                ALC_ProcReadFromISP(wAddr, 1, &rByte);
                return rByte;
            }
        }

        public unsafe byte getFrmVersion()
        {
            byte v = 0x00;
            ALC_GetFirmwareVersion(&v);
            return v;
        }

        public unsafe byte getSensorSettingVersion()
        {
            byte v = 0x00;
            ALC_GetSensorSettingVersion(&v);
            return v;
        }

        public unsafe bool isOnlyProcduce()
        {
            short VID, PID;
            if (ALC_GetPIDVID(&VID, &PID))
            {
                // VID and PID are printed back to back in hex with no separator.
                Console.WriteLine("PID AND VID ：" + VID.ToString("X02") + PID.ToString("X02"));
                // Both constants fit in a positive short (0x3823 is 14371), so the signed
                // comparison matches the intended ids.
                if (VID == P_VID && PID == P_PID)
                {
                    if (checkHideCode())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool checkHideCode()
        {
            // The four reads run in order from HC_C to HC_F, each taking the lock separately.
            byte[] cds = new byte[] {
               procReadFromISP((ushort)HC_KEY.HC_C),
               procReadFromISP((ushort)HC_KEY.HC_D),
               procReadFromISP((ushort)HC_KEY.HC_E),
               procReadFromISP((ushort)HC_KEY.HC_F)
            };
            if (cds[0] == (byte)HC_VALUE.HC_C && cds[1] == (byte)HC_VALUE.HC_D &&
                cds[2] == (byte)HC_VALUE.HC_E && cds[3] == (byte)HC_VALUE.HC_F)
            {
                return true;
            }
            return false;
        }

        public bool getFlashLampIsOn()
        {
            return this.flashLampIsOn;
        }

        /// <summary>
        /// Read-modify-write sets only bit 0x40 and keeps the other seven bits. The direction
        /// register is written before the level register, under the lock that the reads take, so
        /// the button loop's reads do not come between.
        /// </summary>
        public unsafe void setFlashLampOn()
        {
            // Monitor locks are reentrant, so procReadFromISP takes lockFlag again on this thread
            // without blocking.
            lock (lockFlag)
            {
                byte LED_ON = 0x40;
                byte value = procReadFromISP(LED_DIREC);
                value |= LED_ON;
                ALC_ProcWriteToISP(LED_DIREC, 1, &value);
                value = procReadFromISP(LED_LOC);
                value |= LED_ON;
                ALC_ProcWriteToISP(LED_LOC, 1, &value);
                flashLampIsOn = true;
            }
        }

        public unsafe void setFlashLampOff()
        {
            lock (lockFlag)
            {
                byte LED_ON = 0x40;
                byte value = procReadFromISP(LED_DIREC);
                // ~0x40 as a byte is 0xBF, clearing only that bit; for example 0x55 (85) becomes
                // 0x15 (21).
                value &= (byte)~LED_ON;
                ALC_ProcWriteToISP(LED_DIREC, 1, &value);

                value = procReadFromISP(LED_LOC);
                value &= (byte)~LED_ON;
                ALC_ProcWriteToISP(LED_LOC, 1, &value);
                flashLampIsOn = false;
            }
        }

        /// <summary>
        /// Edge detection: clicked latches on a press value and clears only on a normal value,
        /// while other values leave it unchanged. For example, readings 85, 69, 69, 85 raise
        /// exactly one event.
        /// </summary>
        private void checkBtnClickTimer()
        {
            bool clicked = false;
            while (isChecking)
            {
                byte buttonV = procReadFromISP(BUTTON_ADDR);
                if ((buttonV == (byte)BTN_VALUE.FLASH_OFF_PRESS ||
                    buttonV == (byte)BTN_VALUE.FLASH_ON_PRESS) && !clicked)
                {
                    clicked = true;
                    if (onClicked != null)
                    {
                        // Handlers run synchronously, so polling pauses until they return.
                        onClicked(null, null);
                    }
                }
                else if ((buttonV == (byte)BTN_VALUE.FLASH_OFF_NORMAL ||
                    buttonV == (byte)BTN_VALUE.FLASH_ON_NORMAL) && clicked)
                {
                    clicked = false;
                }
            }
        }

    }
}

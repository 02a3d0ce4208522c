/* Stand-in for ACamDll.dll, the camera maker's native Windows SDK, built as libACamDll.so beside
 * the program. It serves the stand-in camera (StandInCamera.cs): its ISP register bytes, with the
 * snapshot button and the lamp in register 0x20. In the folder named by SCOPE_STANDIN_DIR, a file
 * "unplugged" disconnects the camera and a file "pressed" holds its button down. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

enum { SUCCEED = 0, NOT_FOUND = 1290 };
enum { BUTTON_ADDR = 0x20, LAMP_BIT = 0x40, BTN_PRESS = 5, BTN_NORMAL = 21 };

static unsigned char isp[0x10000];

static int flag(const char *name)
{
    const char *dir = getenv("SCOPE_STANDIN_DIR");
    char path[4096];
    if (dir == NULL)
        return 0;
    snprintf(path, sizeof path, "%s/%s", dir, name);
    return access(path, F_OK) == 0;
}

int ALC_Initialization(void)
{
    return flag("unplugged") ? NOT_FOUND : SUCCEED;
}

int ALC_UnInitialization(void)
{
    return 1;
}

/* One register access is a USB control transfer: about a millisecond, and it fails unplugged. */
int ALC_ProcReadFromISP(unsigned short addr, unsigned short length, unsigned char *value)
{
    usleep(1000);
    if (flag("unplugged") || addr + length > (int)sizeof isp)
        return 0;
    memcpy(value, isp + addr, length);
    if (addr <= BUTTON_ADDR && BUTTON_ADDR < addr + length)
        value[BUTTON_ADDR - addr] = (isp[BUTTON_ADDR] & LAMP_BIT) | (flag("pressed") ? BTN_PRESS : BTN_NORMAL);
    return 1;
}

int ALC_ProcWriteToISP(unsigned short addr, unsigned short length, const unsigned char *value)
{
    usleep(1000);
    if (flag("unplugged") || addr + length > (int)sizeof isp)
        return 0;
    memcpy(isp + addr, value, length);
    return 1;
}

int ALC_GetFirmwareVersion(unsigned char *version)
{
    *version = 0x01;
    return 1;
}

int ALC_GetSensorSettingVersion(unsigned char *version)
{
    *version = 0x01;
    return 1;
}

int ALC_GetPIDVID(short *vid, short *pid)
{
    *vid = 0x058f;
    *pid = 0x3823;
    return 1;
}

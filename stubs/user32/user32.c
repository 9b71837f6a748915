/*
 * Stand-in for the Windows user32.dll calls that the launcher makes, built as libuser32.so,
 * which Mono loads for [DllImport("user32.dll")] from the program's folder. There is no
 * Windows display here: it keeps a small list of display modes that EnumDisplaySettings lists
 * and ChangeDisplaySettingsEx switches among (for this process); every input and display
 * change call is appended as a line to a log (the file named by PS2LUNCH_USER32_LOG, else
 * user32.log in the current folder) where a person or a test can read it. There are no
 * foreign windows: the window calls find none.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef struct {
    char dmDeviceName[32];
    short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    int dmFields;
    short dmOrientation, dmPaperSize, dmPaperLength, dmPaperWidth, dmScale, dmCopies,
          dmDefaultSource, dmPrintQuality, dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    char dmFormName[32];
    short dmLogPixels;
    int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency, dmDisplayOrientation;
} DEVMODE;

typedef struct { int width, height, frequency, bits; } MODE;

static const MODE modes[] = {
    { 640, 480, 60, 32 }, { 800, 600, 60, 32 }, { 1024, 768, 60, 32 },
    { 1280, 720, 60, 32 }, { 1280, 1024, 60, 32 }, { 1920, 1080, 60, 32 }, { 1920, 1080, 75, 32 },
};
#define MODE_COUNT ((int)(sizeof(modes) / sizeof(modes[0])))
static int current = 4;

static void logline(const char *format, ...);
#include <stdarg.h>
static void logline(const char *format, ...)
{
    const char *path = getenv("PS2LUNCH_USER32_LOG");
    FILE *f = fopen(path && *path ? path : "user32.log", "a");
    va_list ap;
    if (!f) return;
    va_start(ap, format);
    vfprintf(f, format, ap);
    va_end(ap);
    fputc('\n', f);
    fclose(f);
}

static void fill(DEVMODE *dm, const MODE *m)
{
    dm->dmPelsWidth = m->width;
    dm->dmPelsHeight = m->height;
    dm->dmDisplayFrequency = m->frequency;
    dm->dmBitsPerPel = m->bits;
    dm->dmFields = 0x00080000 | 0x00100000 | 0x00040000 | 0x00400000;
    dm->dmSize = (short)sizeof(DEVMODE);
}

/* iModeNum -1 (ENUM_CURRENT_SETTINGS) and -2 (ENUM_REGISTRY_SETTINGS) give the current mode. */
int EnumDisplaySettings(const char *device, int mode, DEVMODE *dm)
{
    if (!dm) return 0;
    if (mode == -1 || mode == -2) { fill(dm, &modes[current]); return 1; }
    if (mode < 0 || mode >= MODE_COUNT) return 0;
    fill(dm, &modes[mode]);
    return 1;
}

static int find_mode(const DEVMODE *dm)
{
    for (int i = 0; i < MODE_COUNT; i++) {
        if (modes[i].width == dm->dmPelsWidth && modes[i].height == dm->dmPelsHeight
            && (dm->dmDisplayFrequency == 0 || modes[i].frequency == dm->dmDisplayFrequency)
            && (dm->dmBitsPerPel == 0 || modes[i].bits == dm->dmBitsPerPel))
            return i;
    }
    return -1;
}

/* Flags: 2 = CDS_TEST checks the mode; 1 = CDS_UPDATEREGISTRY (and 0) make it current.
 * Returns 0 (DISP_CHANGE_SUCCESSFUL) or -2 (DISP_CHANGE_BADMODE). */
int ChangeDisplaySettingsEx(const char *device, DEVMODE *dm, void *hwnd, int flags, void *param)
{
    int i = dm ? find_mode(dm) : -1;
    if (i < 0) {
        logline("ChangeDisplaySettingsEx %dx%d@%d %dbit flags=%d BADMODE", dm ? dm->dmPelsWidth : 0,
                dm ? dm->dmPelsHeight : 0, dm ? dm->dmDisplayFrequency : 0, dm ? dm->dmBitsPerPel : 0, flags);
        return -2;
    }
    if (!(flags & 2)) current = i;
    logline("ChangeDisplaySettingsEx %dx%d@%d %dbit flags=%d OK", modes[i].width, modes[i].height,
            modes[i].frequency, modes[i].bits, flags);
    return 0;
}

typedef struct { int dx, dy, mouseData, dwFlags, time; int64_t extra; } MOUSEINPUT;
typedef struct { short wVk, wScan; int dwFlags, time; int64_t extra; } KEYBDINPUT;
typedef struct { int type; int pad; union { MOUSEINPUT mi; KEYBDINPUT ki; } u; } INPUT;

/* Records each input: "mouse flags=0x.." or "key vk=.. flags=..". */
unsigned int SendInput(unsigned int count, INPUT *inputs, int size)
{
    for (unsigned int i = 0; i < count; i++) {
        INPUT *in = (INPUT *)((char *)inputs + (size_t)i * (size_t)size);
        if (in->type == 0)
            logline("SendInput mouse flags=0x%04x", in->u.mi.dwFlags);
        else if (in->type == 1)
            logline("SendInput key vk=%d flags=%d", in->u.ki.wVk, in->u.ki.dwFlags);
    }
    return count;
}

/* MAPVK_VK_TO_VSC for the keys the launcher sends; others map to 0. */
unsigned int MapVirtualKey(unsigned int code, unsigned int type)
{
    switch (code) {
    case 0x09: return 0x0F; case 0x0D: return 0x1C; case 0x10: return 0x2A; case 0x12: return 0x38;
    case 0x1B: return 0x01; case 0x25: return 0x4B; case 0x26: return 0x48; case 0x27: return 0x4D;
    case 0x28: return 0x50; case 0x46: return 0x21; case 0x52: return 0x13; case 0x58: return 0x2D;
    default: return 0;
    }
}

void *GetForegroundWindow(void) { return NULL; }
void *GetWindow(void *hwnd, unsigned int cmd) { return NULL; }
int GetWindowText(void *hwnd, char *text, int max) { if (text && max > 0) text[0] = 0; return 0; }
unsigned int GetWindowThreadProcessId(void *hwnd, unsigned int *pid) { if (pid) *pid = 0; return 0; }
int SetForegroundWindow(void *hwnd) { return 0; }
int GetWindowInfo(void *hwnd, void *info) { return 0; }

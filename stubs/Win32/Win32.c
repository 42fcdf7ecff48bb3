/* Stand-in for the Windows API functions the code imports from user32, gdi32, kernel32, dwmapi, shcore, rstrtmgr and secur32.
   Plain behaviour: window calls act on nothing (windows the host registers are found by FindWindow/EnumWindows),
   GetDpiForSystem is 96, and keyboard hooks are kept and fed the key presses the host passes to Win32Stub_KeyEvent. */
#include <stdint.h>
#include <string.h>
#include <unistd.h>
#include <sys/syscall.h>

typedef intptr_t (*HookProc)(int nCode, intptr_t wParam, intptr_t lParam);
typedef int (*EnumProc)(intptr_t hwnd, intptr_t lParam);

#define MAX_HOOKS 64
#define MAX_WINDOWS 64
#define WH_KEYBOARD 2
#define WH_KEYBOARD_LL 13
#define WH_MOUSE_LL 14

static struct { int used, id; HookProc proc; } hooks[MAX_HOOKS];
static struct { intptr_t hwnd; char cls[64], title[128]; } windows[MAX_WINDOWS];
static struct { intptr_t hwnd; int index; intptr_t value; } longs[MAX_WINDOWS];
static unsigned char keys[256];
static int cursorX, cursorY;
static intptr_t foreground;

/* ---- hooks ---- */

intptr_t SetWindowsHookEx(int idHook, HookProc lpfn, intptr_t hMod, uint32_t threadId)
{
    for (int i = 0; i < MAX_HOOKS; i++)
        if (!hooks[i].used) {
            hooks[i].used = 1; hooks[i].id = idHook; hooks[i].proc = lpfn;
            return (intptr_t)(i + 1);
        }
    return 0;
}

int UnhookWindowsHookEx(intptr_t hhk)
{
    int i = (int)hhk - 1;
    if (i < 0 || i >= MAX_HOOKS || !hooks[i].used) return 0;
    hooks[i].used = 0;
    return 1;
}

/* Hooks run newest first; each hands on by calling CallNextHookEx with its own handle. */
static intptr_t RunFrom(int start, int id, int nCode, intptr_t wParam, intptr_t lParam)
{
    for (int i = start; i >= 0; i--)
        if (hooks[i].used && hooks[i].id == id)
            return hooks[i].proc(nCode, wParam, lParam);
    return 0;
}

intptr_t CallNextHookEx(intptr_t hhk, int nCode, intptr_t wParam, intptr_t lParam)
{
    int i = (int)hhk - 1;
    if (i < 0 || i >= MAX_HOOKS) return 0;
    return RunFrom(i - 1, hooks[i].id, nCode, wParam, lParam);
}

typedef struct { uint32_t vkCode, scanCode, flags, time; uintptr_t extra; } KBDLLHOOKSTRUCT;

static void SetKey(int vk, int down)
{
    keys[vk & 0xFF] = (unsigned char)down;
    /* generic modifiers also set their left-hand key, and the other way round */
    static const int pairs[][3] = { { 0x10, 0xA0, 0xA1 }, { 0x11, 0xA2, 0xA3 }, { 0x12, 0xA4, 0xA5 } };
    for (int i = 0; i < 3; i++) {
        if (vk == pairs[i][0]) keys[pairs[i][1]] = (unsigned char)down;
        if (vk == pairs[i][1] || vk == pairs[i][2]) keys[pairs[i][0]] = (unsigned char)(keys[pairs[i][1]] || keys[pairs[i][2]]);
    }
}

/* Host entry: a key went down or up in the host window. Returns 1 when a hook ate it. */
int Win32Stub_KeyEvent(int vk, int down)
{
    int repeat = down && keys[vk & 0xFF];
    SetKey(vk, down);
    intptr_t lParam = 1 | (keys[0x12] ? 0x20000000 : 0) | (repeat ? 0x40000000 : 0) | (down ? 0 : (intptr_t)0xC0000000u);
    int last = MAX_HOOKS - 1;
    intptr_t r = RunFrom(last, WH_KEYBOARD, 0, vk, lParam);
    KBDLLHOOKSTRUCT ll = { (uint32_t)vk, 0, down ? 0u : 0x80u, 0, 0 };
    r |= RunFrom(last, WH_KEYBOARD_LL, 0, down ? 0x100 : 0x101, (intptr_t)&ll);
    return r != 0;
}

/* Host entry: the mouse moved (screen pixels); low-level mouse hooks get WM_MOUSEMOVE. */
typedef struct { int32_t x, y; uint32_t mouseData, flags, time; uintptr_t extra; } MSLLHOOKSTRUCT;

int Win32Stub_MouseEvent(int x, int y, int message)
{
    cursorX = x; cursorY = y;
    MSLLHOOKSTRUCT ms = { x, y, 0, 0, 0, 0 };
    return RunFrom(MAX_HOOKS - 1, WH_MOUSE_LL, 0, message, (intptr_t)&ms) != 0;
}

short GetAsyncKeyState(int vKey) { return keys[vKey & 0xFF] ? (short)0x8000 : 0; }

typedef struct { int32_t x, y; } POINT;
int GetCursorPos(POINT *p) { p->x = cursorX; p->y = cursorY; return 1; }

/* ---- windows ---- */

/* Host entry: makes a host window known to FindWindow, EnumWindows and GetClassName. */
void Win32Stub_RegisterWindow(intptr_t hwnd, const char *cls, const char *title)
{
    for (int i = 0; i < MAX_WINDOWS; i++)
        if (!windows[i].hwnd || windows[i].hwnd == hwnd) {
            windows[i].hwnd = hwnd;
            strncpy(windows[i].cls, cls ? cls : "", sizeof windows[i].cls - 1);
            strncpy(windows[i].title, title ? title : "", sizeof windows[i].title - 1);
            if (!foreground) foreground = hwnd;
            return;
        }
}

/* Host entry: a host window is gone; it is no longer found, nor in front. */
void Win32Stub_UnregisterWindow(intptr_t hwnd)
{
    for (int i = 0; i < MAX_WINDOWS; i++)
        if (hwnd && windows[i].hwnd == hwnd) windows[i].hwnd = 0;
    if (foreground == hwnd) foreground = 0;
}

static int Find(intptr_t hwnd)
{
    for (int i = 0; i < MAX_WINDOWS; i++)
        if (hwnd && windows[i].hwnd == hwnd) return i;
    return -1;
}

intptr_t FindWindow(const char *cls, const char *title)
{
    for (int i = 0; i < MAX_WINDOWS; i++)
        if (windows[i].hwnd && (!cls || !strcmp(cls, windows[i].cls)) && (!title || !strcmp(title, windows[i].title)))
            return windows[i].hwnd;
    return 0;
}

int EnumWindows(EnumProc proc, intptr_t lParam)
{
    for (int i = 0; i < MAX_WINDOWS; i++)
        if (windows[i].hwnd && !proc(windows[i].hwnd, lParam)) break;
    return 1;
}

int EnumThreadWindows(int threadId, EnumProc proc, intptr_t lParam) { return EnumWindows(proc, lParam); }

/* CharSet.Unicode: the buffer takes UTF-16; class names are ASCII. */
int GetClassName(intptr_t hwnd, uint16_t *buffer, int len)
{
    int i = Find(hwnd), n = 0;
    if (i >= 0)
        for (; windows[i].cls[n] && n < len - 1; n++) buffer[n] = (unsigned char)windows[i].cls[n];
    if (len > 0) buffer[n] = 0;
    return n;
}

int GetWindowThreadProcessId(intptr_t hwnd, int *pid) { if (pid) *pid = getpid(); return (int)syscall(SYS_gettid); }
int IsWindow(intptr_t hwnd) { return Find(hwnd) >= 0; }
intptr_t GetForegroundWindow(void) { return foreground; }
int SetForegroundWindow(intptr_t hwnd) { if (Find(hwnd) >= 0) foreground = hwnd; return Find(hwnd) >= 0; }
intptr_t GetDesktopWindow(void) { return 0; }
intptr_t GetParent(intptr_t hwnd) { return 0; }
intptr_t GetWindow(intptr_t hwnd, unsigned cmd) { return 0; }
intptr_t GetFocus(void) { return 0; }
intptr_t SetFocus(intptr_t hwnd) { return 0; }
intptr_t GetDlgItem(intptr_t hwnd, int item) { return 0; }
int EnableWindow(intptr_t hwnd, int enable) { return 0; }
int ShowWindow(intptr_t hwnd, int cmd) { return Find(hwnd) >= 0; }
int MoveWindow(intptr_t hwnd, int x, int y, int w, int h, int repaint) { return 1; }
int SetWindowPos(intptr_t hwnd, intptr_t after, int x, int y, int cx, int cy, unsigned flags) { return 1; }
intptr_t SendMessage(intptr_t hwnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
int PostMessage(intptr_t hwnd, unsigned msg, intptr_t wParam, intptr_t lParam) { return 1; }
intptr_t GetSystemMenu(intptr_t hwnd, int revert) { return 0; }
int RemoveMenu(intptr_t menu, unsigned pos, unsigned flags) { return 0; }

typedef struct { int32_t left, top, right, bottom; } RECT;
int GetWindowRect(intptr_t hwnd, RECT *r) { memset(r, 0, sizeof *r); return Find(hwnd) >= 0; }
int GetClientRect(intptr_t hwnd, RECT *r) { memset(r, 0, sizeof *r); return Find(hwnd) >= 0; }

typedef struct { uint32_t length, flags, showCmd; POINT minPos, maxPos; RECT normal; } WINDOWPLACEMENT;
int GetWindowPlacement(intptr_t hwnd, WINDOWPLACEMENT *p) { uint32_t len = p->length; memset(p, 0, sizeof *p); p->length = len; p->showCmd = 1; return 1; }
int SetWindowPlacement(intptr_t hwnd, const WINDOWPLACEMENT *p) { return 1; }

/* window longs are kept per window and index */
static intptr_t *Long(intptr_t hwnd, int index)
{
    for (int i = 0; i < MAX_WINDOWS; i++)
        if (longs[i].hwnd == hwnd && longs[i].index == index) return &longs[i].value;
    for (int i = 0; i < MAX_WINDOWS; i++)
        if (!longs[i].hwnd) { longs[i].hwnd = hwnd; longs[i].index = index; longs[i].value = 0; return &longs[i].value; }
    return &longs[0].value;
}
intptr_t GetWindowLongPtr(intptr_t hwnd, int index) { return *Long(hwnd, index); }
intptr_t GetWindowLong(intptr_t hwnd, int index) { return (int32_t)*Long(hwnd, index); }
intptr_t SetWindowLongPtr(intptr_t hwnd, int index, intptr_t value) { intptr_t *v = Long(hwnd, index), old = *v; *v = value; return old; }
int32_t SetWindowLong(intptr_t hwnd, int index, int32_t value) { return (int32_t)SetWindowLongPtr(hwnd, index, value); }

int DeleteMenu(intptr_t menu, unsigned pos, unsigned flags) { return 0; }
int DrawMenuBar(intptr_t hwnd) { return Find(hwnd) >= 0; }
uint32_t GetGuiResources(intptr_t process, uint32_t flags) { return 0; }

/* one monitor at 96 dpi */
intptr_t MonitorFromPoint(POINT pt, uint32_t flags) { return 1; }
int GetDpiForMonitor(intptr_t monitor, int type, uint32_t *dpiX, uint32_t *dpiY) { *dpiX = 96; *dpiY = 96; return 0; }

/* the thread's DPI awareness context is kept; it starts system aware (-2) */
static __thread intptr_t dpiContext = -2;
intptr_t SetThreadDpiAwarenessContext(intptr_t context) { intptr_t old = dpiContext; dpiContext = context; return old; }

intptr_t SetCursor(intptr_t cursor) { return 0; }
intptr_t LoadCursor(intptr_t instance, uintptr_t name) { return 0; }
uint32_t GetDpiForSystem(void) { return 96; }

/* ---- gdi32 ---- */
intptr_t CreateDC(const char *driver, const char *device, const char *output, intptr_t init) { return 0; }
int DeleteDC(intptr_t hdc) { return 0; }
uint32_t GetPixel(intptr_t hdc, int x, int y) { return 0xFFFFFFFFu; }
int StretchBlt(intptr_t d, int x, int y, int w, int h, intptr_t s, int sx, int sy, int sw, int sh, int rop) { return 0; }
int RemoveFontResourceEx(const char *file, int fl, intptr_t pdv) { return 0; }

/* ---- kernel32 ---- */
uint32_t GetCurrentThreadId(void) { return (uint32_t)syscall(SYS_gettid); }
intptr_t GetModuleHandle(const char *name) { return 0; }
intptr_t LoadLibrary(const char *name) { return 0; }
int GetSystemDefaultLCID(void) { return 1033; }
int AttachConsole(int pid) { return 0; }
intptr_t GetConsoleWindow(void) { return 0; }

/* ---- rstrtmgr: sessions work, and no process holds a file (there are no Windows processes here) ---- */
int RmStartSession(uint32_t *handle, int flags, const uint16_t *key) { *handle = 1; return 0; }
int RmEndSession(uint32_t handle) { return 0; }
int RmRegisterResources(uint32_t handle, uint32_t nFiles, void *files, uint32_t nApps, void *apps, uint32_t nServices, void *services) { return 0; }
int RmGetList(uint32_t handle, uint32_t *needed, uint32_t *count, void *infos, uint32_t *reasons) { *needed = 0; *count = 0; *reasons = 0; return 0; }

/* ---- dwmapi / secur32 ---- */
int DwmIsCompositionEnabled(int32_t *enabled) { *enabled = 0; return 0; }
int GetUserNameEx(int format, uint16_t *name, int *size) { if (size) *size = 0; return 0; }

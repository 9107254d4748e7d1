/*
 * Stand-in for user32.dll's RegisterDeviceNotification, for Mono on Linux. It watches the device
 * list that the host dongle stand-in keeps in the working directory (Win32_PnPEntity.txt) and
 * posts WM_DEVICECHANGE to every registered window when a line appears (DBT_DEVICEARRIVAL) or goes
 * (DBT_DEVICEREMOVECOMPLETE). Mono's X11 driver takes a ClientMessage of type
 * _SWF_PostMessageAtom with data {hwnd, msg, wParam, lParam} as a posted message.
 * Mono probes libuser32.dll.so on LD_LIBRARY_PATH.
 */
#include <X11/Xlib.h>
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define DEVICE_LIST "Win32_PnPEntity.txt"
#define WM_DEVICECHANGE 0x0219
#define DBT_DEVICEARRIVAL 0x8000
#define DBT_DEVICEREMOVECOMPLETE 0x8004
#define LIST_SIZE 8192
#define MAX_WINDOWS 256

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Window windows[MAX_WINDOWS];
static int window_count;
static Display *dpy;
static Atom post_atom;
static XErrorHandler previous_handler;

static void read_list(char *list)
{
    FILE *f = fopen(DEVICE_LIST, "r");
    size_t n = 0;
    if (f) {
        n = fread(list, 1, LIST_SIZE - 1, f);
        fclose(f);
    }
    list[n] = 0;
}

/* Whether some line of one list is missing from the other. */
static int has_line_missing_from(const char *list, const char *other)
{
    char line[512];
    const char *p = list;
    while (*p) {
        size_t len = strcspn(p, "\n");
        if (len > 0 && len < sizeof line) {
            memcpy(line, p, len);
            line[len] = 0;
            if (!strstr(other, line))
                return 1;
        }
        p += len + (p[len] == '\n');
    }
    return 0;
}

/* A window that is gone is forgotten; errors of the program's own connection go on to its handler. */
static int on_error(Display *d, XErrorEvent *e)
{
    int i;
    if (d != dpy)
        return previous_handler ? previous_handler(d, e) : 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < window_count; i++)
        if (windows[i] == e->resourceid)
            windows[i] = windows[--window_count];
    pthread_mutex_unlock(&lock);
    return 0;
}

static void post(long wparam)
{
    XEvent ev;
    int i;
    pthread_mutex_lock(&lock);
    for (i = 0; i < window_count; i++) {
        memset(&ev, 0, sizeof ev);
        ev.xclient.type = ClientMessage;
        ev.xclient.window = windows[i];
        ev.xclient.message_type = post_atom;
        ev.xclient.format = 32;
        ev.xclient.data.l[0] = (long)windows[i];
        ev.xclient.data.l[1] = WM_DEVICECHANGE;
        ev.xclient.data.l[2] = wparam;
        XSendEvent(dpy, windows[i], False, NoEventMask, &ev);
    }
    pthread_mutex_unlock(&lock);
    XSync(dpy, False);
}

static void *watch(void *arg)
{
    static char lists[2][LIST_SIZE];
    char *old = lists[0], *now = lists[1], *swap;
    read_list(old);
    for (;;) {
        usleep(300 * 1000);
        read_list(now);
        if (has_line_missing_from(now, old))
            post(DBT_DEVICEARRIVAL);
        if (has_line_missing_from(old, now))
            post(DBT_DEVICEREMOVECOMPLETE);
        swap = old;
        old = now;
        now = swap;
    }
    return NULL;
}

void *RegisterDeviceNotification(void *recipient, void *filter, int flags)
{
    pthread_t thread;
    void *handle = NULL;
    pthread_mutex_lock(&lock);
    if (!dpy && (dpy = XOpenDisplay(NULL)) != NULL) {
        post_atom = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
        previous_handler = XSetErrorHandler(on_error);
        if (pthread_create(&thread, NULL, watch, NULL) == 0)
            pthread_detach(thread);
    }
    if (dpy && window_count < MAX_WINDOWS) {
        windows[window_count++] = (Window)recipient;
        handle = recipient;
    }
    pthread_mutex_unlock(&lock);
    return handle;
}

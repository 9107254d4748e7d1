/*
 * Stand-in for the kernel32.dll serial calls that SerialPort_Kernel.cs and Win32.cs make, for
 * Mono on Linux. A handle is a file descriptor of a POSIX tty. Mono maps "kernel32.dll" to the
 * process itself, so this library is loaded with LD_PRELOAD.
 */
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <stdint.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

#define PURGE_TXCLEAR 0x0004
#define PURGE_RXCLEAR 0x0008
#define MAX_HANDLES 1024

typedef struct {
    int ReadIntervalTimeout;
    int ReadTotalTimeoutMultiplier;
    int ReadTotalTimeoutConstant;
    int WriteTotalTimeoutMultiplier;
    int WriteTotalTimeoutConstant;
} COMMTIMEOUTS;

/* Only the first two fields of the DCB are read. */
typedef struct {
    int DCBlength;
    int BaudRate;
} DCB;

static COMMTIMEOUTS timeouts[MAX_HANDLES];

/* "\\.\COM7" opens COM7 in the working directory, where it links to a tty. */
int CreateFile(const char *name, unsigned access, int share, int security, int disposition,
               int flags, int templ)
{
    struct termios tio;
    int fd;
    if (strncmp(name, "\\\\.\\", 4) == 0)
        name += 4;
    fd = open(name, O_RDWR | O_NOCTTY);
    if (fd < 0 || fd >= MAX_HANDLES)
        return -1;
    if (tcgetattr(fd, &tio) == 0) {
        cfmakeraw(&tio);
        tcsetattr(fd, TCSANOW, &tio);
    }
    return fd;
}

int GetCommTimeouts(int h, COMMTIMEOUTS *t)
{
    if (h < 0 || h >= MAX_HANDLES)
        return 0;
    *t = timeouts[h];
    return 1;
}

int SetCommTimeouts(int h, COMMTIMEOUTS *t)
{
    if (h < 0 || h >= MAX_HANDLES)
        return 0;
    timeouts[h] = *t;
    return 1;
}

int GetCommState(int h, DCB *dcb)
{
    struct termios tio;
    return tcgetattr(h, &tio) == 0;
}

int SetCommState(int h, DCB *dcb)
{
    struct termios tio;
    if (tcgetattr(h, &tio) != 0)
        return 0;
    cfsetspeed(&tio, dcb->BaudRate);
    return tcsetattr(h, TCSANOW, &tio) == 0;
}

int PurgeComm(int h, unsigned flags)
{
    if (flags & PURGE_RXCLEAR)
        tcflush(h, TCIFLUSH);
    if (flags & PURGE_TXCLEAR)
        tcflush(h, TCOFLUSH);
    return 1;
}

/* Waits at most ReadTotalTimeoutConstant ms for data, then reads what came. */
int ReadFile(int h, uint8_t *buffer, int count, int *read_count, void *overlapped)
{
    struct pollfd p = { h, POLLIN, 0 };
    int wait = (h >= 0 && h < MAX_HANDLES) ? timeouts[h].ReadTotalTimeoutConstant : 0;
    ssize_t n = 0;
    *read_count = 0;
    if (poll(&p, 1, wait) > 0) {
        if (p.revents & POLLIN)
            n = read(h, buffer, count);
        if (n <= 0) {
            /* The other end is gone: wait out the timeout as an idle port would. */
            usleep(wait * 1000);
            return 0;
        }
        *read_count = (int)n;
    }
    return 1;
}

int WriteFile(int h, const uint8_t *buffer, int count, int *written, void *overlapped)
{
    ssize_t n = write(h, buffer, count);
    *written = n > 0 ? (int)n : 0;
    return n == count;
}

int CloseHandle(int h)
{
    return close(h) == 0;
}

int GetLastError(void)
{
    return errno;
}

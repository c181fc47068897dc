/*
 * Stands in for the modem lines of a serial loop-back plug on a pseudo-terminal.
 * The simple serial test runs on a pty that socat loops back (see the README); a pty carries the
 * data but has no modem lines, so Linux refuses TIOCMGET/TIOCMSET on it and Mono's SerialPort
 * cannot even open it. Preloaded into the program (LD_PRELOAD), this library answers those
 * requests for pty slaves the way the plug is wired: RTS drives CTS, DTR drives DSR and DCD.
 * Every other ioctl, and every real serial port, goes to the C library unchanged.
 * Build: gcc -shared -fPIC -o libmodemlines.so modemlines.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

#define MAX_FD 4096

static int m_Lines[MAX_FD]; /* RTS and DTR as the program set them, per open pty */

static int IsPtySlave(int fd)
{
    struct stat st;
    /* Unix98 pty slaves have the majors 136-143. */
    return fd >= 0 && fd < MAX_FD && fstat(fd, &st) == 0 && S_ISCHR(st.st_mode)
        && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

static int Looped(int lines)
{
    lines &= TIOCM_RTS | TIOCM_DTR;
    if (lines & TIOCM_RTS) lines |= TIOCM_CTS;
    if (lines & TIOCM_DTR) lines |= TIOCM_DSR | TIOCM_CD;
    return lines;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = 0;
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result != -1 || errno != ENOTTY || !IsPtySlave(fd))
        return result;

    switch (request)
    {
        case TIOCMGET: *(int *)arg = Looped(m_Lines[fd]); return 0;
        case TIOCMSET: m_Lines[fd] = *(int *)arg; return 0;
        case TIOCMBIS: m_Lines[fd] |= *(int *)arg; return 0;
        case TIOCMBIC: m_Lines[fd] &= ~*(int *)arg; return 0;
    }
    errno = ENOTTY;
    return -1;
}

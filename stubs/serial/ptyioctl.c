/*
 * Stand-in for a serial device's modem lines, for SerialPortCFG on machines without a serial port.
 *
 * A pseudo-terminal pair from socat plays the serial cable; Mono's SerialPort.Open sets DTR/RTS
 * with the modem-line ioctls, which a pty refuses with ENOTTY. Loaded with LD_PRELOAD, this library
 * passes every ioctl on to the C library and answers TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC
 * with success when the real call fails with ENOTTY (TIOCMGET then reports no line set).
 *
 *     gcc -shared -fPIC -o /tmp/ptyioctl.so stubs/serial/ptyioctl.c -ldl
 *     socat pty,raw,echo=0,link=/tmp/ttyA pty,raw,echo=0,link=/tmp/ttyB &
 *     LD_PRELOAD=/tmp/ptyioctl.so mono program.exe    (the program opens /tmp/ttyA)
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *argument;
    int result;

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    va_start(args, request);
    argument = va_arg(args, void *);
    va_end(args);

    result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        errno = 0;
        return 0;
    }
    return result;
}

/* Stands in for the modem lines of a real serial port: LD_PRELOAD shim that lets the
   modem-line ioctls (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC) succeed on a pseudo-terminal,
   so Mono's SerialPort can open the socat pty. Build: gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <string.h>
#include <unistd.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, req);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real)
		real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int r = real(fd, req, arg);
	const char *n = r < 0 ? ttyname(fd) : 0;
	if (n && !strncmp(n, "/dev/pts/", 9) && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
		if (req == TIOCMGET)
			*(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR;
		return 0;
	}
	return r;
}

/* Stands in for the Windows user32.dll calls of MouseOperations (SetCursorPos, GetCursorPos, mouse_event):
   moves the pointer and presses the buttons on the X server through its XTEST extension.
   Mono loads it for DllImport("user32.dll") as libuser32.so from LD_LIBRARY_PATH.
   Build: gcc -shared -fPIC -o stubs/libuser32.so stubs/user32.c -lX11 -lXtst */
#include <X11/Xlib.h>
#include <X11/extensions/XTest.h>

typedef struct { int x, y; } POINT;

static Display *dpy;

static Display *apri(void)
{
	if (!dpy)
		dpy = XOpenDisplay(0);
	return dpy;
}

int SetCursorPos(int x, int y)
{
	if (!apri() || !XTestFakeMotionEvent(dpy, -1, x, y, CurrentTime))
		return 0;
	XSync(dpy, False);
	return 1;
}

int GetCursorPos(POINT *p)
{
	Window root, child;
	int wx, wy;
	unsigned int mask;
	if (!apri())
		return 0;
	return XQueryPointer(dpy, DefaultRootWindow(dpy), &root, &child, &p->x, &p->y, &wx, &wy, &mask) ? 1 : 0;
}

/* flags: 0x2 left down, 0x4 left up, 0x8 right down, 0x10 right up; with no move flag dx, dy are not used */
void mouse_event(int flags, int dx, int dy, int data, int extra)
{
	if (!apri())
		return;
	if (flags & 0x2)
		XTestFakeButtonEvent(dpy, 1, True, CurrentTime);
	if (flags & 0x4)
		XTestFakeButtonEvent(dpy, 1, False, CurrentTime);
	if (flags & 0x8)
		XTestFakeButtonEvent(dpy, 3, True, CurrentTime);
	if (flags & 0x10)
		XTestFakeButtonEvent(dpy, 3, False, CurrentTime);
	XSync(dpy, False);
}

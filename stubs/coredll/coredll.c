/*
 * Stand-in for coredll.dll, the handheld operating system's core library. Mono loads this
 * libcoredll.so in its place (dllmap in ScanLink.exe.config) for the three calls the program
 * makes:
 *   keybd_event     injects the key into the X display named by $DISPLAY (XTest extension),
 *                   so a replayed key reaches the focused window as a real key press;
 *   PlaySound       the device's sound player; returns success without playing anything;
 *   KernelIoControl the device's kernel control call (restart); returns success without
 *                   doing anything.
 */
#include <stddef.h>
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <X11/extensions/XTest.h>

#define KEYEVENTF_KEYUP 0x0002

static Display *display = NULL;

/* Opens $DISPLAY on first use and keeps the connection; NULL when no display can be opened. */
static Display *get_display(void)
{
	if (display == NULL)
	{
		display = XOpenDisplay(NULL);
	}
	return display;
}

/*
 * Maps a Windows virtual-key code to an X keysym: VK_SHIFT (0x10), '0'..'9' (0x30..0x39) and
 * 'A'..'Z' (0x41..0x5A). Letters map to the lower-case keysym, so the letter comes out upper
 * case only while Shift is down, as on the device. Returns NoSymbol for any other code.
 */
static KeySym vk_to_keysym(unsigned char vk)
{
	if (vk == 0x10)
	{
		return XK_Shift_L;
	}
	if (vk >= 0x30 && vk <= 0x39)
	{
		return XK_0 + (vk - 0x30);
	}
	if (vk >= 0x41 && vk <= 0x5A)
	{
		return XK_a + (vk - 0x41);
	}
	return NoSymbol;
}

void keybd_event(unsigned char bVk, unsigned char bScan, int dwFlags, int dwExtraInfo)
{
	Display *dpy;
	KeySym sym;
	KeyCode code;
	char keys[32];

	(void)bScan;
	(void)dwExtraInfo;

	sym = vk_to_keysym(bVk);
	if (sym == NoSymbol)
	{
		return;
	}
	dpy = get_display();
	if (dpy == NULL)
	{
		return;
	}
	code = XKeysymToKeycode(dpy, sym);
	if (code == 0)
	{
		return;
	}
	if (dwFlags & KEYEVENTF_KEYUP)
	{
		XTestFakeKeyEvent(dpy, code, False, CurrentTime);
	}
	else
	{
		/*
		 * The key may still be held: a program replays the key it is handling while the user
		 * has not let go of it yet. X ignores a press of a key that is down, so it is let go
		 * first; the user's own release then finds it up and is ignored.
		 */
		XQueryKeymap(dpy, keys);
		if (keys[code / 8] & (1 << (code % 8)))
		{
			XTestFakeKeyEvent(dpy, code, False, CurrentTime);
		}
		XTestFakeKeyEvent(dpy, code, True, CurrentTime);
	}
	XFlush(dpy);
}

int PlaySound(const char *szSound, void *hModule, int flags)
{
	(void)szSound;
	(void)hModule;
	(void)flags;
	return 1;
}

int KernelIoControl(int dwIoControlCode, void *lpInBuf, int nInBufSize, void *lpOutBuf,
	int nOutBufSize, int *lpBytesReturned)
{
	(void)dwIoControlCode;
	(void)lpInBuf;
	(void)nInBufSize;
	(void)lpOutBuf;
	(void)nOutBufSize;
	if (lpBytesReturned != NULL)
	{
		*lpBytesReturned = 0;
	}
	return 1;
}

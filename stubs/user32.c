/*
 * stubs/user32.c: stand-in for GetWindowPlacement of Windows' USER32.DLL, which Mono on Linux
 * lacks. Under Mono a Form's Handle is its X window, so its place and size on screen are read
 * from the X server. clsFormPositionIni reaches it through the dllmap of DocPdf3.exe.config.
 */
#include <X11/Xlib.h>

/* The fields as melnolin.Class.NativeMethods.WINDOWPLACEMENT lays them out. */
typedef struct {
    int length, flags, showCmd;
    int ptMinPosition_x, ptMinPosition_y, ptMaxPosition_x, ptMaxPosition_y;
    int rcNormalPosition_left, rcNormalPosition_top, rcNormalPosition_right, rcNormalPosition_bottom;
} WINDOWPLACEMENT;

int GetWindowPlacement(void *hWnd, WINDOWPLACEMENT *placement)
{
    Display *display = XOpenDisplay(NULL);
    XWindowAttributes attributes;
    Window window = (Window)hWnd, frame = window, root, parent, child, *children;
    unsigned int count;
    int x, y, ok;

    if (display == NULL) return 0;
    /* The place is that of the frame a window manager puts around the window (the child of the
       root that holds it), as Form.Left and Top are; the size is the window's own. */
    while (XQueryTree(display, frame, &root, &parent, &children, &count)) {
        if (children != NULL) XFree(children);
        if (parent == root) break;
        frame = parent;
    }
    ok = XGetWindowAttributes(display, window, &attributes)
         && XTranslateCoordinates(display, frame, attributes.root, 0, 0, &x, &y, &child);
    if (ok) {
        placement->rcNormalPosition_left = x;
        placement->rcNormalPosition_top = y;
        placement->rcNormalPosition_right = x + attributes.width;
        placement->rcNormalPosition_bottom = y + attributes.height;
    }
    XCloseDisplay(display);
    return ok;
}

/* Stand-in for the two Windows user32 functions that ActivityMiniViewer.ShowFloating calls to float
   the dashboard's activity pop-up over the main window: SetParent(hwnd, 0) and ShowWindow(hwnd,
   SW_SHOWNOACTIVATE). Under Mono's X11 driver a control's Handle is its client X window, inside
   Mono's outer window for the control, which for a control with no parent lies in Mono's hidden foster
   window. SetParent moves that outer window to the root window (the only new parent the program
   gives) where it stands, at its Location, which the caller set in screen coordinates, with no
   window-manager frame (override-redirect). ShowWindow (SW_SHOWNOACTIVATE, the only command given)
   shows the control through Mono's own Control.Show, so that its Visible and Hide() keep working,
   creates its child controls as Windows' WM_SHOWWINDOW does (CreateControl, which Mono runs only
   on a visible control) and raises it. Solnotec.dll.config maps the DllImports here. */
#include <X11/Xlib.h>
#include <mono/jit/jit.h>
#include <mono/metadata/image.h>

static Display *display;

/* Mono's outer X window of a control's client window, and its parent. */
static Window outer(Window client, Window *parent)
{
	Window root, *children;
	unsigned n;
	if (!display) display = XOpenDisplay(NULL);
	if (!display || !XQueryTree(display, client, &root, parent, &children, &n)) return 0;
	if (children) XFree(children);
	Window whole = *parent;
	if (!XQueryTree(display, whole, &root, parent, &children, &n)) return 0;
	if (children) XFree(children);
	return whole;
}

int SetParent(Window hWndChild, Window hWndNewParent)
{
	Window parent, whole = outer(hWndChild, &parent);
	XWindowAttributes a;
	if (!whole || !XGetWindowAttributes(display, whole, &a)) return 0;
	XSetWindowAttributes s = { .override_redirect = True };
	XChangeWindowAttributes(display, whole, CWOverrideRedirect, &s);
	XReparentWindow(display, whole, a.root, a.x, a.y);
	XSync(display, False);
	return (int)parent;
}

int ShowWindow(Window hWnd, int nCmdShow)
{
	Window parent, whole = outer(hWnd, &parent);
	XWindowAttributes a;
	if (!whole || !XGetWindowAttributes(display, whole, &a)) return 0;
	MonoClass *control = mono_class_from_name(mono_image_loaded("System.Windows.Forms"), "System.Windows.Forms", "Control");
	void *args[] = { &hWnd };
	MonoObject *shown = mono_runtime_invoke(mono_class_get_method_from_name(control, "FromHandle", 1), NULL, args, NULL);
	mono_runtime_invoke(mono_class_get_method_from_name(control, "Show", 0), shown, NULL, NULL);
	mono_runtime_invoke(mono_class_get_method_from_name(control, "CreateControl", 0), shown, NULL, NULL);
	XRaiseWindow(display, whole);
	XSync(display, False);
	return a.map_state != IsUnmapped;
}

/* Stand-in for the two user32.dll functions the launcher calls, which exist only on Windows.
 * Under Mono the windows are Mono's own, so suspending a window's redraw (WM_SETREDRAW) and
 * hiding a text box's caret have nothing to act on: both calls report success as Windows does. */
int SendMessageA(void *hwnd, int msg, int wparam, int lparam)
{
    return 0;
}

int HideCaret(void *hwnd)
{
    return 1;
}

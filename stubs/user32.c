/*
 * Stand-in for Windows' User32.dll on Linux, where it does not exist: the three functions of
 * src/Win32/Functions.cs, keeping the clipboard viewer chain of this process. The build compiles
 * it to libUser32.so next to TodoTool.exe, where Mono finds it. Mono delivers no window messages
 * from C, so SendMessage passes nothing on and ChangeClipboardChain can only unlink the first
 * viewer, the one SetClipboardViewer added last.
 */
#include <stdint.h>

static void *first_viewer;

void *SetClipboardViewer(void *hWndNewViewer)
{
    void *next_viewer = first_viewer;
    first_viewer = hWndNewViewer;
    return next_viewer;
}

int32_t ChangeClipboardChain(void *hWndRemove, void *hWndNewNext)
{
    if (first_viewer != hWndRemove)
        return 0;
    first_viewer = hWndNewNext;
    return 1;
}

int32_t SendMessage(void *hwnd, int32_t wMsg, void *wParam, void *lParam)
{
    return 0;
}

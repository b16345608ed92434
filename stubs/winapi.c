/* Stand-in for the Windows DLLs user32 and psapi, which Mono cannot load here: the calls the suite
   makes, answered as a desktop with no window manager to talk to would answer them. Mapped with
   <dllmap> in each program's .exe.config. */
#include <stdint.h>

/* SM_CXVSCROLL (2): the width of a vertical scroll bar. */
int GetSystemMetrics(int index) { return index == 2 ? 17 : 0; }

int ReleaseCapture(void) { return 0; }

int SendMessage(intptr_t hwnd, int msg, int wparam, int lparam) { return 0; }

intptr_t PostMessage(intptr_t hwnd, int msg, int wparam, int lparam) { return 0; }

int EmptyWorkingSet(intptr_t process) { return 1; }

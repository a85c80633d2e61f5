/* Stand-in for the Windows user32.dll under Mono: window calls go to the program's own Windows
 * Forms objects in the running Mono (Control.FromHandle, XplatUI.SendMessage). FindWindow finds no
 * window of another process, since none can be reached here. */
#include <stdint.h>
#include "mono_embed.h"

#define SW_HIDE 0
#define SM_CXSMICON 49

void *FindWindowW(const uint16_t *class_name, const uint16_t *window_name)
{
    (void)class_name;
    (void)window_name;
    return NULL;
}

static void *control_from_handle(void *hwnd)
{
    void *klass = vs_mono_class("System.Windows.Forms", "System.Windows.Forms", "Control");
    void *args[1] = {&hwnd};
    return vs_mono_invoke(klass, "FromHandle", 1, NULL, args);
}

int ShowWindow(void *hwnd, int command)
{
    void *control = control_from_handle(hwnd);
    if (!control)
        return 0;
    void *klass = vs_mono_class("System.Windows.Forms", "System.Windows.Forms", "Control");
    vs_mono_invoke(klass, command == SW_HIDE ? "Hide" : "Show", 0, control, NULL);
    return 1;
}

int SetForegroundWindow(void *hwnd)
{
    void *control = control_from_handle(hwnd);
    if (!control)
        return 0;
    void *klass = vs_mono_class("System.Windows.Forms", "System.Windows.Forms", "Form");
    vs_mono_invoke(klass, "Activate", 0, control, NULL);
    return 1;
}

intptr_t SendMessage(void *hwnd, int message, intptr_t wparam, intptr_t lparam)
{
    void *klass = vs_mono_class("System.Windows.Forms", "System.Windows.Forms", "XplatUI");
    void *args[4] = {&hwnd, &message, &wparam, &lparam};
    void *result = vs_mono_unbox(vs_mono_invoke(klass, "SendMessage", 4, NULL, args));
    return result ? *(intptr_t *)result : 0;
}

int GetSystemMetrics(int index)
{
    return index == SM_CXSMICON ? 16 : 0;
}

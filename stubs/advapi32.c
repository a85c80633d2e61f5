/* Stand-in for the Windows advapi32.dll event log under Mono: each reported event is written to
 * the error stream with its type and source. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "stub_common.h"

typedef struct {
    char source[256];
} event_source;

void *RegisterEventSource(const char *machine, const char *source)
{
    (void)machine;
    event_source *result = calloc(1, sizeof *result);
    snprintf(result->source, sizeof result->source, "%s", source ? source : "");
    return result;
}

void *RegisterEventSourceA(const char *machine, const char *source)
{
    return RegisterEventSource(machine, source);
}

int DeregisterEventSource(void *handle)
{
    free(handle);
    return 1;
}

int ReportEventW(void *handle, uint16_t type, uint16_t category, uint32_t event_id, void *sid, uint16_t count,
                 uint32_t data_size, const uint16_t **strings, void *data)
{
    char text[8192];
    const char *name = type == 1 ? "Error" : type == 2 ? "Warning" : "Information";
    (void)category;
    (void)event_id;
    (void)sid;
    (void)data_size;
    (void)data;
    if (!handle)
        return 0;
    for (uint16_t i = 0; i < count; i++) {
        vs_from_utf16(strings[i], text, sizeof text);
        fprintf(stderr, "[%s] %s: %s\n", ((event_source *)handle)->source, name, text);
    }
    return 1;
}

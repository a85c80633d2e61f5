/* Stand-in support: state files and UTF-16 text shared by the Windows API stand-ins. */
#ifndef VS_STUB_COMMON_H
#define VS_STUB_COMMON_H

#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef struct {
    uint32_t Data1;
    uint16_t Data2;
    uint16_t Data3;
    uint8_t Data4[8];
} VS_GUID;

/* Path of a state file: in $VPNSHIELD_STUBS, else in $HOME/.vpnshield-stubs. */
static void vs_state_path(const char *file, char *path, size_t size)
{
    const char *dir = getenv("VPNSHIELD_STUBS");
    if (dir && *dir) {
        snprintf(path, size, "%s/%s", dir, file);
    } else {
        const char *home = getenv("HOME");
        snprintf(path, size, "%s/.vpnshield-stubs/%s", home ? home : "/tmp", file);
        char base[4096];
        snprintf(base, sizeof base, "%s/.vpnshield-stubs", home ? home : "/tmp");
        mkdir(base, 0755);
    }
}

/* UTF-16 (as Windows passes it) to UTF-8; characters outside the BMP become '?'. */
static void vs_from_utf16(const uint16_t *src, char *dst, size_t size)
{
    size_t n = 0;
    if (!src) {
        dst[0] = 0;
        return;
    }
    for (; *src && n + 4 < size; src++) {
        uint16_t c = *src;
        if (c < 0x80) {
            dst[n++] = (char)c;
        } else if (c < 0x800) {
            dst[n++] = (char)(0xC0 | (c >> 6));
            dst[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c >= 0xD800 && c < 0xE000) {
            dst[n++] = '?';
        } else {
            dst[n++] = (char)(0xE0 | (c >> 12));
            dst[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            dst[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    dst[n] = 0;
}

/* UTF-8 to a fixed UTF-16 field of count characters, always terminated. */
static void vs_to_utf16(const char *src, uint16_t *dst, size_t count)
{
    const unsigned char *s = (const unsigned char *)src;
    size_t n = 0;
    while (s && *s && n + 1 < count) {
        uint16_t c;
        if (*s < 0x80) {
            c = *s++;
        } else if ((*s & 0xE0) == 0xC0 && s[1]) {
            c = (uint16_t)(((s[0] & 0x1F) << 6) | (s[1] & 0x3F));
            s += 2;
        } else if ((*s & 0xF0) == 0xE0 && s[1] && s[2]) {
            c = (uint16_t)(((s[0] & 0x0F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F));
            s += 3;
        } else {
            c = '?';
            s++;
        }
        dst[n++] = c;
    }
    dst[n] = 0;
}

static void vs_guid_format(const VS_GUID *g, char *out)
{
    sprintf(out, "%08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x", g->Data1, g->Data2, g->Data3,
            g->Data4[0], g->Data4[1], g->Data4[2], g->Data4[3], g->Data4[4], g->Data4[5], g->Data4[6], g->Data4[7]);
}

static int vs_guid_parse(const char *text, VS_GUID *g)
{
    unsigned int d[11];
    if (sscanf(text, "%8x-%4x-%4x-%2x%2x-%2x%2x%2x%2x%2x%2x", &d[0], &d[1], &d[2], &d[3], &d[4], &d[5], &d[6],
               &d[7], &d[8], &d[9], &d[10]) != 11)
        return 0;
    g->Data1 = d[0];
    g->Data2 = (uint16_t)d[1];
    g->Data3 = (uint16_t)d[2];
    for (int i = 0; i < 8; i++)
        g->Data4[i] = (uint8_t)d[3 + i];
    return 1;
}

/* A GUID that follows from a name, for state a person wrote without one. */
static void vs_guid_from_name(const char *name, VS_GUID *g)
{
    uint64_t h1 = 1469598103934665603ULL, h2 = 1099511628211ULL;
    for (const unsigned char *s = (const unsigned char *)name; *s; s++) {
        h1 = (h1 ^ *s) * 1099511628211ULL;
        h2 = (h2 ^ *s) * 14695981039346656037ULL + 7;
    }
    memcpy(g, &h1, 8);
    memcpy((uint8_t *)g + 8, &h2, 8);
}

static void vs_guid_random(VS_GUID *g)
{
    FILE *f = fopen("/dev/urandom", "rb");
    if (!f || fread(g, sizeof *g, 1, f) != 1)
        vs_guid_from_name("fallback", g);
    if (f)
        fclose(f);
}

/* Change stamp of a file, to notice edits; 0 when it is missing. */
static long long vs_file_stamp(const char *path)
{
    struct stat st;
    if (stat(path, &st) != 0)
        return 0;
    return (long long)st.st_mtim.tv_sec * 1000000000LL + st.st_mtim.tv_nsec + st.st_size;
}

static void vs_trim(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' ' || s[n - 1] == '\t'))
        s[--n] = 0;
    size_t i = 0;
    while (s[i] == ' ' || s[i] == '\t')
        i++;
    if (i)
        memmove(s, s + i, n - i + 1);
}

#endif

/* Stand-in for the Windows rasapi32.dll (Remote Access Service) under Mono.
 * The phonebook is the text file phonebook.txt and the live connections are connections.txt,
 * both in the stand-in state folder ($VPNSHIELD_STUBS, else ~/.vpnshield-stubs). A person may
 * edit both: removing a line of connections.txt drops that connection as if the far end went
 * away. Events given to RasConnectionNotification are signalled on each connect and disconnect. */
#include <pthread.h>
#include <time.h>
#include <unistd.h>
#include "stub_common.h"
#include "mono_embed.h"

#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_NAME 123
#define ERROR_ALREADY_EXISTS 183
#define ERROR_BUFFER_TOO_SMALL 603
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define ERROR_INVALID_SIZE 632
#define ERROR_AUTHENTICATION_FAILURE 691
#define RASCS_Connected 0x2000
#define RASCN_Connection 1
/* Dialling takes this long, as a real dial does. */
#define DIAL_MILLISECONDS 1000
#define RASCN_Disconnection 2
#define RASCM_UserName 1
#define RASCM_Password 2

typedef uint16_t WCHAR;
typedef uint32_t DWORD;

#pragma pack(push, 4)
typedef struct {
    DWORD dwSize;
    WCHAR szEntryName[257];
    DWORD dwFlags;
    WCHAR szPhonebookPath[261];
} RASENTRYNAMEW;

typedef struct {
    DWORD dwSize;
    void *hrasconn;
    WCHAR szEntryName[257];
    WCHAR szDeviceType[17];
    WCHAR szDeviceName[129];
    WCHAR szPhonebook[260];
    DWORD dwSubEntry;
    VS_GUID guidEntry;
    DWORD dwFlags;
    int64_t luid;
    VS_GUID guidCorrelationId;
} RASCONNW;

typedef struct {
    DWORD dwSize;
    DWORD rasconnstate;
    DWORD dwError;
    WCHAR szDeviceType[17];
    WCHAR szDeviceName[129];
    WCHAR szPhoneNumber[129];
} RASCONNSTATUSW;

typedef struct {
    DWORD dwSize;
    DWORD dwMask;
    WCHAR szUserName[257];
    WCHAR szPassword[257];
    WCHAR szDomain[16];
} RASCREDENTIALSW;

typedef struct {
    DWORD dwSize;
    WCHAR szEntryName[257];
    WCHAR szPhoneNumber[129];
    WCHAR szCallbackNumber[129];
    WCHAR szUserName[257];
    WCHAR szPassword[257];
    WCHAR szDomain[16];
    DWORD dwSubEntry;
    uintptr_t dwCallbackId;
    DWORD dwIfIndex;
} RASDIALPARAMSW;

typedef struct {
    DWORD dwSize;
    DWORD dwfOptions;
    DWORD dwCountryID;
    DWORD dwCountryCode;
    WCHAR szAreaCode[11];
    WCHAR szLocalPhoneNumber[129];
    DWORD dwAlternateOffset;
    DWORD ipaddr, ipaddrDns, ipaddrDnsAlt, ipaddrWins, ipaddrWinsAlt;
    DWORD dwFrameSize;
    DWORD dwfNetProtocols;
    DWORD dwFramingProtocol;
    WCHAR szScript[260];
    WCHAR szAutodialDll[260];
    WCHAR szAutodialFunc[260];
    WCHAR szDeviceType[17];
    WCHAR szDeviceName[129];
    WCHAR szX25PadType[33];
    WCHAR szX25Address[201];
    WCHAR szX25Facilities[201];
    WCHAR szX25UserData[201];
    DWORD dwChannels;
    DWORD dwReserved1;
    DWORD dwReserved2;
    DWORD dwSubEntries;
    DWORD dwDialMode;
    DWORD dwDialExtraPercent;
    DWORD dwDialExtraSampleSeconds;
    DWORD dwHangUpExtraPercent;
    DWORD dwHangUpExtraSampleSeconds;
    DWORD dwIdleDisconnectSeconds;
    DWORD dwType;
    DWORD dwEncryptionType;
    DWORD dwCustomAuthKey;
    VS_GUID guidId;
    WCHAR szCustomDialDll[260];
    DWORD dwVpnStrategy;
    DWORD dwfOptions2;
    DWORD dwfOptions3;
    WCHAR szDnsSuffix[256];
    DWORD dwTcpWindowSize;
    WCHAR szPrerequisitePbk[260];
    WCHAR szPrerequisiteEntry[257];
    DWORD dwRedialCount;
    DWORD dwRedialPause;
} RASENTRYW;
#pragma pack(pop)

typedef struct {
    char name[257];
    VS_GUID id;
    char phone[129];
    char device_type[17];
    char device_name[129];
    DWORD strategy, options, options2, type, encryption, protocols, framing, redial_count, redial_pause;
    char user[257];
    char password[257];
    char server_password[257];
} pb_entry;

typedef struct {
    long handle;
    char name[257];
} pb_connection;

#define MAX_ITEMS 256

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* ---- phonebook.txt ---- */

static int load_phonebook(pb_entry *entries)
{
    char path[4096], line[1024];
    int count = 0, has_id = 0;
    vs_state_path("phonebook.txt", path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    pb_entry *e = NULL;
    while (fgets(line, sizeof line, f)) {
        vs_trim(line);
        if (line[0] == '[') {
            if (e && !has_id)
                vs_guid_from_name(e->name, &e->id);
            if (count == MAX_ITEMS)
                break;
            e = &entries[count++];
            memset(e, 0, sizeof *e);
            e->type = 2;
            char *end = strrchr(line, ']');
            if (end)
                *end = 0;
            snprintf(e->name, sizeof e->name, "%s", line + 1);
            has_id = 0;
            continue;
        }
        char *eq = strchr(line, '=');
        if (!e || !eq)
            continue;
        *eq = 0;
        const char *k = line, *v = eq + 1;
        if (!strcmp(k, "Id"))
            has_id = vs_guid_parse(v, &e->id);
        else if (!strcmp(k, "PhoneNumber"))
            snprintf(e->phone, sizeof e->phone, "%s", v);
        else if (!strcmp(k, "DeviceType"))
            snprintf(e->device_type, sizeof e->device_type, "%s", v);
        else if (!strcmp(k, "DeviceName"))
            snprintf(e->device_name, sizeof e->device_name, "%s", v);
        else if (!strcmp(k, "Strategy"))
            e->strategy = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "Options"))
            e->options = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "Options2"))
            e->options2 = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "Type"))
            e->type = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "Encryption"))
            e->encryption = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "Protocols"))
            e->protocols = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "Framing"))
            e->framing = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "RedialCount"))
            e->redial_count = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "RedialPause"))
            e->redial_pause = (DWORD)strtoul(v, NULL, 0);
        else if (!strcmp(k, "UserName"))
            snprintf(e->user, sizeof e->user, "%s", v);
        else if (!strcmp(k, "Password"))
            snprintf(e->password, sizeof e->password, "%s", v);
        else if (!strcmp(k, "ServerPassword"))
            snprintf(e->server_password, sizeof e->server_password, "%s", v);
    }
    if (e && !has_id)
        vs_guid_from_name(e->name, &e->id);
    fclose(f);
    return count;
}

static void save_phonebook(const pb_entry *entries, int count)
{
    char path[4096], tmp[4200], id[40];
    vs_state_path("phonebook.txt", path, sizeof path);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *f = fopen(tmp, "w");
    if (!f)
        return;
    for (int i = 0; i < count; i++) {
        const pb_entry *e = &entries[i];
        vs_guid_format(&e->id, id);
        fprintf(f, "[%s]\nId=%s\nPhoneNumber=%s\nDeviceType=%s\nDeviceName=%s\nStrategy=%u\nOptions=0x%x\n"
                   "Options2=0x%x\nType=%u\nEncryption=%u\nProtocols=0x%x\nFraming=%u\nRedialCount=%u\nRedialPause=%u\n",
                e->name, id, e->phone, e->device_type, e->device_name, e->strategy, e->options, e->options2,
                e->type, e->encryption, e->protocols, e->framing, e->redial_count, e->redial_pause);
        if (e->user[0])
            fprintf(f, "UserName=%s\nPassword=%s\n", e->user, e->password);
        if (e->server_password[0])
            fprintf(f, "ServerPassword=%s\n", e->server_password);
        fprintf(f, "\n");
    }
    fclose(f);
    rename(tmp, path);
}

static int find_entry(pb_entry *entries, int count, const WCHAR *name)
{
    char text[600];
    vs_from_utf16(name, text, sizeof text);
    for (int i = 0; i < count; i++)
        if (!strcasecmp(entries[i].name, text))
            return i;
    return -1;
}

/* ---- connections.txt ---- */

static int load_connections(pb_connection *connections)
{
    char path[4096], line[600];
    int count = 0;
    vs_state_path("connections.txt", path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    while (count < MAX_ITEMS && fgets(line, sizeof line, f)) {
        vs_trim(line);
        char *space = strchr(line, ' ');
        if (!space)
            continue;
        *space = 0;
        connections[count].handle = strtol(line, NULL, 10);
        snprintf(connections[count].name, sizeof connections[count].name, "%s", space + 1);
        if (connections[count].handle > 0)
            count++;
    }
    fclose(f);
    return count;
}

static void save_connections(const pb_connection *connections, int count)
{
    char path[4096], tmp[4200];
    vs_state_path("connections.txt", path, sizeof path);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *f = fopen(tmp, "w");
    if (!f)
        return;
    for (int i = 0; i < count; i++)
        fprintf(f, "%ld %s\n", connections[i].handle, connections[i].name);
    fclose(f);
    rename(tmp, path);
}

static int find_connection(const pb_connection *connections, int count, long handle)
{
    for (int i = 0; i < count; i++)
        if (connections[i].handle == handle)
            return i;
    return -1;
}

/* ---- entries ---- */

DWORD RasEnumEntriesW(const WCHAR *reserved, const WCHAR *phonebook, RASENTRYNAMEW *names, DWORD *size, DWORD *count)
{
    static pb_entry entries[MAX_ITEMS];
    char path[4096];
    (void)reserved;
    (void)phonebook;
    pthread_mutex_lock(&lock);
    int n = load_phonebook(entries);
    vs_state_path("phonebook.txt", path, sizeof path);
    DWORD needed = (DWORD)(n * sizeof(RASENTRYNAMEW));
    if (!names || *size < needed || (n > 0 && names->dwSize != sizeof(RASENTRYNAMEW))) {
        int too_small = !names || *size < needed;
        *size = needed;
        *count = (DWORD)n;
        pthread_mutex_unlock(&lock);
        return too_small ? ERROR_BUFFER_TOO_SMALL : ERROR_INVALID_SIZE;
    }
    for (int i = 0; i < n; i++) {
        memset(&names[i], 0, sizeof names[i]);
        names[i].dwSize = sizeof(RASENTRYNAMEW);
        names[i].dwFlags = 1;
        vs_to_utf16(entries[i].name, names[i].szEntryName, 257);
        vs_to_utf16(path, names[i].szPhonebookPath, 261);
    }
    *size = needed;
    *count = (DWORD)n;
    pthread_mutex_unlock(&lock);
    return 0;
}

DWORD RasValidateEntryNameW(const WCHAR *phonebook, const WCHAR *name)
{
    static pb_entry entries[MAX_ITEMS];
    char text[600];
    (void)phonebook;
    vs_from_utf16(name, text, sizeof text);
    if (!text[0] || text[0] == '.' || strpbrk(text, "[]\\/:*?\"<>|\n"))
        return ERROR_INVALID_NAME;
    pthread_mutex_lock(&lock);
    int n = load_phonebook(entries);
    int found = find_entry(entries, n, name);
    pthread_mutex_unlock(&lock);
    return found >= 0 ? ERROR_ALREADY_EXISTS : 0;
}

DWORD RasGetEntryPropertiesW(const WCHAR *phonebook, const WCHAR *name, RASENTRYW *entry, DWORD *size, void *device, DWORD *device_size)
{
    static pb_entry entries[MAX_ITEMS];
    (void)phonebook;
    (void)device;
    (void)device_size;
    if (!entry || *size < sizeof(RASENTRYW)) {
        *size = sizeof(RASENTRYW);
        return ERROR_BUFFER_TOO_SMALL;
    }
    if (entry->dwSize != sizeof(RASENTRYW))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    int n = load_phonebook(entries);
    int i = find_entry(entries, n, name);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    }
    const pb_entry *e = &entries[i];
    memset(entry, 0, sizeof *entry);
    entry->dwSize = sizeof(RASENTRYW);
    entry->dwfOptions = e->options;
    entry->dwfOptions2 = e->options2;
    entry->dwVpnStrategy = e->strategy;
    entry->dwType = e->type;
    entry->dwEncryptionType = e->encryption;
    entry->dwfNetProtocols = e->protocols;
    entry->dwFramingProtocol = e->framing;
    entry->dwRedialCount = e->redial_count;
    entry->dwRedialPause = e->redial_pause;
    entry->guidId = e->id;
    vs_to_utf16(e->phone, entry->szLocalPhoneNumber, 129);
    vs_to_utf16(e->device_type, entry->szDeviceType, 17);
    vs_to_utf16(e->device_name, entry->szDeviceName, 129);
    pthread_mutex_unlock(&lock);
    return 0;
}

/* Creates the entry, or updates it and keeps its id and credential. */
DWORD RasSetEntryPropertiesW(const WCHAR *phonebook, const WCHAR *name, const RASENTRYW *entry, DWORD size, const void *device, DWORD device_size)
{
    static pb_entry entries[MAX_ITEMS];
    char text[600];
    (void)phonebook;
    (void)device;
    (void)device_size;
    if (!entry || size < sizeof(RASENTRYW) || entry->dwSize != sizeof(RASENTRYW))
        return ERROR_INVALID_SIZE;
    vs_from_utf16(name, text, sizeof text);
    if (!text[0] || strpbrk(text, "[]\n"))
        return ERROR_INVALID_NAME;
    pthread_mutex_lock(&lock);
    int n = load_phonebook(entries);
    int i = find_entry(entries, n, name);
    if (i < 0) {
        if (n == MAX_ITEMS) {
            pthread_mutex_unlock(&lock);
            return ERROR_BUFFER_TOO_SMALL;
        }
        i = n++;
        memset(&entries[i], 0, sizeof entries[i]);
        snprintf(entries[i].name, sizeof entries[i].name, "%s", text);
        vs_guid_random(&entries[i].id);
    }
    pb_entry *e = &entries[i];
    e->options = entry->dwfOptions;
    e->options2 = entry->dwfOptions2;
    e->strategy = entry->dwVpnStrategy;
    e->type = entry->dwType;
    e->encryption = entry->dwEncryptionType;
    e->protocols = entry->dwfNetProtocols;
    e->framing = entry->dwFramingProtocol;
    e->redial_count = entry->dwRedialCount;
    e->redial_pause = entry->dwRedialPause;
    vs_from_utf16(entry->szLocalPhoneNumber, e->phone, sizeof e->phone);
    vs_from_utf16(entry->szDeviceType, e->device_type, sizeof e->device_type);
    vs_from_utf16(entry->szDeviceName, e->device_name, sizeof e->device_name);
    save_phonebook(entries, n);
    pthread_mutex_unlock(&lock);
    return 0;
}

DWORD RasDeleteEntryW(const WCHAR *phonebook, const WCHAR *name)
{
    static pb_entry entries[MAX_ITEMS];
    (void)phonebook;
    pthread_mutex_lock(&lock);
    int n = load_phonebook(entries);
    int i = find_entry(entries, n, name);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    }
    memmove(&entries[i], &entries[i + 1], (size_t)(n - i - 1) * sizeof entries[0]);
    save_phonebook(entries, n - 1);
    pthread_mutex_unlock(&lock);
    return 0;
}

DWORD RasGetCredentialsW(const WCHAR *phonebook, const WCHAR *name, RASCREDENTIALSW *credentials)
{
    static pb_entry entries[MAX_ITEMS];
    (void)phonebook;
    if (!credentials || credentials->dwSize != sizeof(RASCREDENTIALSW))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    int n = load_phonebook(entries);
    int i = find_entry(entries, n, name);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    }
    DWORD mask = credentials->dwMask;
    credentials->dwMask = 0;
    if (mask & RASCM_UserName) {
        vs_to_utf16(entries[i].user, credentials->szUserName, 257);
        credentials->dwMask |= RASCM_UserName;
    }
    if (mask & RASCM_Password) {
        vs_to_utf16(entries[i].password, credentials->szPassword, 257);
        credentials->dwMask |= RASCM_Password;
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

DWORD RasSetCredentialsW(const WCHAR *phonebook, const WCHAR *name, const RASCREDENTIALSW *credentials, int clear)
{
    static pb_entry entries[MAX_ITEMS];
    (void)phonebook;
    if (!credentials || credentials->dwSize != sizeof(RASCREDENTIALSW))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    int n = load_phonebook(entries);
    int i = find_entry(entries, n, name);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    }
    if (credentials->dwMask & RASCM_UserName) {
        if (clear)
            entries[i].user[0] = 0;
        else
            vs_from_utf16(credentials->szUserName, entries[i].user, sizeof entries[i].user);
    }
    if (credentials->dwMask & RASCM_Password) {
        if (clear)
            entries[i].password[0] = 0;
        else
            vs_from_utf16(credentials->szPassword, entries[i].password, sizeof entries[i].password);
    }
    save_phonebook(entries, n);
    pthread_mutex_unlock(&lock);
    return 0;
}

/* ---- connections ---- */

DWORD RasEnumConnectionsW(RASCONNW *connections, DWORD *size, DWORD *count)
{
    static pb_entry entries[MAX_ITEMS];
    static pb_connection live[MAX_ITEMS];
    char path[4096];
    pthread_mutex_lock(&lock);
    int n = load_connections(live);
    int e = load_phonebook(entries);
    vs_state_path("phonebook.txt", path, sizeof path);
    DWORD needed = (DWORD)(n * sizeof(RASCONNW));
    if (!connections || *size < needed) {
        *size = needed;
        *count = (DWORD)n;
        pthread_mutex_unlock(&lock);
        return ERROR_BUFFER_TOO_SMALL;
    }
    for (int i = 0; i < n; i++) {
        RASCONNW *c = &connections[i];
        WCHAR name[257];
        memset(c, 0, sizeof *c);
        c->dwSize = sizeof(RASCONNW);
        c->hrasconn = (void *)live[i].handle;
        vs_to_utf16(live[i].name, c->szEntryName, 257);
        vs_to_utf16(path, c->szPhonebook, 260);
        vs_to_utf16(live[i].name, name, 257);
        int j = find_entry(entries, e, name);
        if (j >= 0) {
            c->guidEntry = entries[j].id;
            vs_to_utf16(entries[j].device_type, c->szDeviceType, 17);
            vs_to_utf16(entries[j].device_name, c->szDeviceName, 129);
        }
    }
    *size = needed;
    *count = (DWORD)n;
    pthread_mutex_unlock(&lock);
    return 0;
}

/* Connects after a second; the server refuses a password other than the entry's ServerPassword. */
DWORD RasDialW(void *extensions, const WCHAR *phonebook, const RASDIALPARAMSW *params, DWORD notifier_type, void *notifier, void **handle)
{
    static pb_entry entries[MAX_ITEMS];
    static pb_connection live[MAX_ITEMS];
    char password[300];
    (void)extensions;
    (void)phonebook;
    (void)notifier_type;
    (void)notifier;
    *handle = NULL;
    if (!params || params->dwSize != sizeof(RASDIALPARAMSW))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    int n = load_phonebook(entries);
    int i = find_entry(entries, n, params->szEntryName);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    }
    vs_from_utf16(params->szPassword, password, sizeof password);
    if (entries[i].server_password[0] && strcmp(entries[i].server_password, password)) {
        pthread_mutex_unlock(&lock);
        return ERROR_AUTHENTICATION_FAILURE;
    }
    char name[257];
    snprintf(name, sizeof name, "%s", entries[i].name);
    pthread_mutex_unlock(&lock);
    usleep(DIAL_MILLISECONDS * 1000);
    pthread_mutex_lock(&lock);
    int c = load_connections(live);
    long next = 1000;
    for (int k = 0; k < c; k++) {
        if (!strcasecmp(live[k].name, name)) {
            *handle = (void *)live[k].handle;
            pthread_mutex_unlock(&lock);
            return 0;
        }
        if (live[k].handle >= next)
            next = live[k].handle + 1;
    }
    if (c < MAX_ITEMS) {
        live[c].handle = next;
        snprintf(live[c].name, sizeof live[c].name, "%s", name);
        save_connections(live, c + 1);
        *handle = (void *)next;
    }
    pthread_mutex_unlock(&lock);
    return *handle ? 0 : ERROR_BUFFER_TOO_SMALL;
}

/* After a hang-up the connection is gone at once, but its handle stays valid for a second while
   the port is released, as on Windows, where callers wait for RasGetConnectStatus to fail. */
#define RELEASE_MILLISECONDS 1000
#define RASCS_Disconnected 0x2001

static struct {
    long handle;
    long long until;
} releasing[64];

static long long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static int is_releasing(long handle)
{
    for (int i = 0; i < 64; i++)
        if (releasing[i].handle == handle && releasing[i].until > now_ms())
            return 1;
    return 0;
}

DWORD RasHangUpW(void *handle)
{
    static pb_connection live[MAX_ITEMS];
    pthread_mutex_lock(&lock);
    int n = load_connections(live);
    int i = find_connection(live, n, (long)handle);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return ERROR_INVALID_HANDLE;
    }
    memmove(&live[i], &live[i + 1], (size_t)(n - i - 1) * sizeof live[0]);
    save_connections(live, n - 1);
    for (int k = 0; k < 64; k++) {
        if (releasing[k].until <= now_ms()) {
            releasing[k].handle = (long)handle;
            releasing[k].until = now_ms() + RELEASE_MILLISECONDS;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

DWORD RasGetConnectStatusW(void *handle, RASCONNSTATUSW *status)
{
    static pb_connection live[MAX_ITEMS];
    if (!status || status->dwSize != sizeof(RASCONNSTATUSW))
        return ERROR_INVALID_SIZE;
    pthread_mutex_lock(&lock);
    int n = load_connections(live);
    int i = find_connection(live, n, (long)handle);
    int released = i < 0 && is_releasing((long)handle);
    pthread_mutex_unlock(&lock);
    if (i < 0 && !released)
        return ERROR_INVALID_HANDLE;
    status->rasconnstate = released ? RASCS_Disconnected : RASCS_Connected;
    status->dwError = 0;
    return 0;
}

/* ---- notifications ---- */

typedef struct {
    long connection;
    void *event;
    DWORD flags;
} registration;

static registration registrations[64];
static int registration_count;
static pthread_t watcher;
static int watcher_started;

static void signal_event(void *event)
{
    void *klass = vs_mono_class(NULL, "System.Threading", "NativeEventCalls");
    void *args[1] = {&event};
    vs_mono_invoke(klass, "SetEvent_internal", 1, NULL, args);
}

typedef struct {
    int count;
    void *events[64];
} event_batch;

static void notify(event_batch *batch, long handle, DWORD type)
{
    for (int i = 0; i < registration_count; i++)
        if ((registrations[i].flags & type) && (registrations[i].connection == -1 || registrations[i].connection == handle)
            && batch->count < 64)
            batch->events[batch->count++] = registrations[i].event;
}

static void *signal_batch(void *arg)
{
    event_batch *batch = arg;
    for (int i = 0; i < batch->count; i++)
        signal_event(batch->events[i]);
    vs_mono_detach();
    return NULL;
}

/* Watches connections.txt, so dialling, hanging up and edits by hand are all noticed. */
static pb_connection last[MAX_ITEMS];
static int last_count;
static long long stamp;

static void *watch_connections(void *arg)
{
    static pb_connection now[MAX_ITEMS];
    char path[4096];
    (void)arg;
    for (;;) {
        usleep(200000);
        vs_state_path("connections.txt", path, sizeof path);
        long long current = vs_file_stamp(path);
        if (current == stamp)
            continue;
        stamp = current;
        event_batch batch;
        batch.count = 0;
        pthread_mutex_lock(&lock);
        int count = load_connections(now);
        for (int i = 0; i < count; i++)
            if (find_connection(last, last_count, now[i].handle) < 0)
                notify(&batch, now[i].handle, RASCN_Connection);
        for (int i = 0; i < last_count; i++)
            if (find_connection(now, count, last[i].handle) < 0)
                notify(&batch, last[i].handle, RASCN_Disconnection);
        memcpy(last, now, sizeof(now[0]) * (size_t)count);
        last_count = count;
        pthread_mutex_unlock(&lock);
        /* Signalled from a thread of its own that ends after it, so the runtime never keeps this
           watching thread. */
        pthread_t signaller;
        if (batch.count && pthread_create(&signaller, NULL, signal_batch, &batch) == 0)
            pthread_join(signaller, NULL);
    }
    return NULL;
}

DWORD RasConnectionNotificationW(void *connection, void *event, DWORD flags)
{
    pthread_mutex_lock(&lock);
    if (registration_count == 64) {
        pthread_mutex_unlock(&lock);
        return ERROR_BUFFER_TOO_SMALL;
    }
    registrations[registration_count].connection = (long)connection;
    registrations[registration_count].event = event;
    registrations[registration_count].flags = flags;
    registration_count++;
    if (!watcher_started) {
        char path[4096];
        watcher_started = 1;
        vs_state_path("connections.txt", path, sizeof path);
        last_count = load_connections(last);
        stamp = vs_file_stamp(path);
        pthread_create(&watcher, NULL, watch_connections, NULL);
        pthread_detach(watcher);
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

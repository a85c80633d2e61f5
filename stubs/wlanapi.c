/* Stand-in for the Windows wlanapi.dll (Native Wifi) under Mono.
 * Interfaces and the networks they see come from the text file wlan.txt in the stand-in state
 * folder ($VPNSHIELD_STUBS, else ~/.vpnshield-stubs); no file means no Wi-Fi interface. Format:
 *   [Wi-Fi adapter name]            an interface
 *   HomeNet secured connected       a network: SSID, secured or open, optionally connected
 * An edit of the file while the program runs reaches the registered callback as the matching
 * ACM notification (interface arrival/removal, connection complete, disconnected). */
#include <pthread.h>
#include <unistd.h>
#include "stub_common.h"
#include "mono_embed.h"

#define MAX_INTERFACES 8
#define MAX_NETWORKS 32
#define WLAN_NOTIFICATION_SOURCE_ACM 8
#define ACM_CONNECTION_COMPLETE 10
#define ACM_INTERFACE_ARRIVAL 13
#define ACM_INTERFACE_REMOVAL 14
#define ACM_DISCONNECTED 21
#define STATE_CONNECTED 1
#define STATE_DISCONNECTED 4

typedef uint16_t WCHAR;
typedef uint32_t DWORD;

typedef struct {
    VS_GUID InterfaceGuid;
    WCHAR strInterfaceDescription[256];
    int isState;
} WLAN_INTERFACE_INFO;

typedef struct {
    DWORD dwNumberOfItems;
    DWORD dwIndex;
    WLAN_INTERFACE_INFO InterfaceInfo[1];
} WLAN_INTERFACE_INFO_LIST;

typedef struct {
    WCHAR strProfileName[256];
    uint32_t uSSIDLength;
    uint8_t ucSSID[32];
    int dot11BssType;
    uint32_t uNumberOfBssids;
    int bNetworkConnectable;
    DWORD wlanNotConnectableReason;
    uint32_t uNumberOfPhyTypes;
    int dot11PhyTypes[8];
    int bMorePhyTypes;
    uint32_t wlanSignalQuality;
    int bSecurityEnabled;
    int dot11DefaultAuthAlgorithm;
    int dot11DefaultCipherAlgorithm;
    DWORD dwFlags;
    DWORD dwReserved;
} WLAN_AVAILABLE_NETWORK;

typedef struct {
    DWORD dwNumberOfItems;
    DWORD dwIndex;
    WLAN_AVAILABLE_NETWORK Network[1];
} WLAN_AVAILABLE_NETWORK_LIST;

typedef struct {
    DWORD NotificationSource;
    DWORD NotificationCode;
    VS_GUID InterfaceGuid;
    DWORD dwDataSize;
    void *pData;
} WLAN_NOTIFICATION_DATA;

typedef void (*WLAN_NOTIFICATION_CALLBACK)(WLAN_NOTIFICATION_DATA *, void *);

typedef struct {
    char ssid[33];
    int secured;
    int connected;
} wifi_network;

typedef struct {
    char name[256];
    VS_GUID id;
    int network_count;
    wifi_network networks[MAX_NETWORKS];
} wifi_interface;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static WLAN_NOTIFICATION_CALLBACK callback;
static void *callback_context;
static int watcher_started;

static int load_wifi(wifi_interface *interfaces)
{
    char path[4096], line[512];
    int count = 0;
    vs_state_path("wlan.txt", path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    wifi_interface *current = NULL;
    while (fgets(line, sizeof line, f)) {
        vs_trim(line);
        if (!line[0] || line[0] == '#')
            continue;
        if (line[0] == '[') {
            if (count == MAX_INTERFACES)
                break;
            current = &interfaces[count++];
            memset(current, 0, sizeof *current);
            char *end = strrchr(line, ']');
            if (end)
                *end = 0;
            snprintf(current->name, sizeof current->name, "%s", line + 1);
            vs_guid_from_name(current->name, &current->id);
            continue;
        }
        if (!current || current->network_count == MAX_NETWORKS)
            continue;
        wifi_network *n = &current->networks[current->network_count++];
        char ssid[64] = "", security[16] = "", state[16] = "";
        sscanf(line, "%63s %15s %15s", ssid, security, state);
        snprintf(n->ssid, sizeof n->ssid, "%s", ssid);
        n->secured = strcmp(security, "open") != 0;
        n->connected = strcmp(state, "connected") == 0;
    }
    fclose(f);
    return count;
}

static const wifi_network *connected_network(const wifi_interface *i)
{
    for (int k = 0; k < i->network_count; k++)
        if (i->networks[k].connected)
            return &i->networks[k];
    return NULL;
}

DWORD WlanOpenHandle(DWORD version, void *reserved, DWORD *negotiated, void **handle)
{
    (void)reserved;
    *negotiated = version < 2 ? version : 2;
    *handle = (void *)0x57;
    return 0;
}

DWORD WlanCloseHandle(void *handle, void *reserved)
{
    (void)handle;
    (void)reserved;
    return 0;
}

void WlanFreeMemory(void *memory)
{
    free(memory);
}

DWORD WlanEnumInterfaces(void *handle, void *reserved, WLAN_INTERFACE_INFO_LIST **list)
{
    wifi_interface interfaces[MAX_INTERFACES];
    (void)handle;
    (void)reserved;
    pthread_mutex_lock(&lock);
    int count = load_wifi(interfaces);
    pthread_mutex_unlock(&lock);
    WLAN_INTERFACE_INFO_LIST *result = calloc(1, 8 + sizeof(WLAN_INTERFACE_INFO) * (size_t)(count ? count : 1));
    result->dwNumberOfItems = (DWORD)count;
    for (int i = 0; i < count; i++) {
        result->InterfaceInfo[i].InterfaceGuid = interfaces[i].id;
        vs_to_utf16(interfaces[i].name, result->InterfaceInfo[i].strInterfaceDescription, 256);
        result->InterfaceInfo[i].isState = connected_network(&interfaces[i]) ? STATE_CONNECTED : STATE_DISCONNECTED;
    }
    *list = result;
    return 0;
}

DWORD WlanGetAvailableNetworkList(void *handle, const VS_GUID *interface_guid, DWORD flags, void *reserved, WLAN_AVAILABLE_NETWORK_LIST **list)
{
    wifi_interface interfaces[MAX_INTERFACES];
    (void)handle;
    (void)flags;
    (void)reserved;
    pthread_mutex_lock(&lock);
    int count = load_wifi(interfaces);
    pthread_mutex_unlock(&lock);
    for (int i = 0; i < count; i++) {
        if (memcmp(&interfaces[i].id, interface_guid, sizeof(VS_GUID)))
            continue;
        int n = interfaces[i].network_count;
        WLAN_AVAILABLE_NETWORK_LIST *result = calloc(1, 8 + sizeof(WLAN_AVAILABLE_NETWORK) * (size_t)(n ? n : 1));
        result->dwNumberOfItems = (DWORD)n;
        for (int k = 0; k < n; k++) {
            WLAN_AVAILABLE_NETWORK *net = &result->Network[k];
            const wifi_network *w = &interfaces[i].networks[k];
            net->uSSIDLength = (uint32_t)strlen(w->ssid);
            memcpy(net->ucSSID, w->ssid, net->uSSIDLength);
            net->dot11BssType = 1;
            net->uNumberOfBssids = 1;
            net->bNetworkConnectable = 1;
            net->wlanSignalQuality = 80;
            net->bSecurityEnabled = w->secured;
            net->dwFlags = w->connected ? 1 : 0;
        }
        *list = result;
        return 0;
    }
    return 87; /* ERROR_INVALID_PARAMETER: no such interface */
}

typedef struct {
    int count;
    VS_GUID ids[2 * MAX_INTERFACES + 2];
    DWORD codes[2 * MAX_INTERFACES + 2];
} notification_batch;

static void add_notification(notification_batch *batch, const VS_GUID *id, DWORD code)
{
    if (batch->count < 2 * MAX_INTERFACES + 2) {
        batch->ids[batch->count] = *id;
        batch->codes[batch->count++] = code;
    }
}

static void *send_batch(void *arg)
{
    notification_batch *batch = arg;
    for (int i = 0; i < batch->count; i++) {
        WLAN_NOTIFICATION_DATA data;
        memset(&data, 0, sizeof data);
        data.NotificationSource = WLAN_NOTIFICATION_SOURCE_ACM;
        data.NotificationCode = batch->codes[i];
        data.InterfaceGuid = batch->ids[i];
        WLAN_NOTIFICATION_CALLBACK cb = callback;
        if (cb)
            cb(&data, callback_context);
    }
    vs_mono_detach();
    return NULL;
}

/* Compares each edit of wlan.txt with the state before it and notifies the differences. */
static wifi_interface last[MAX_INTERFACES];
static int last_count;
static long long stamp;

static void *watch_wifi(void *arg)
{
    static wifi_interface now[MAX_INTERFACES];
    char path[4096];
    (void)arg;
    for (;;) {
        usleep(200000);
        vs_state_path("wlan.txt", path, sizeof path);
        long long current = vs_file_stamp(path);
        if (current == stamp)
            continue;
        stamp = current;
        pthread_mutex_lock(&lock);
        int count = load_wifi(now);
        pthread_mutex_unlock(&lock);
        notification_batch batch;
        batch.count = 0;
        for (int i = 0; i < last_count; i++) {
            int j = 0;
            while (j < count && memcmp(&now[j].id, &last[i].id, sizeof(VS_GUID)))
                j++;
            if (j == count) {
                add_notification(&batch, &last[i].id, ACM_INTERFACE_REMOVAL);
                continue;
            }
            const wifi_network *before = connected_network(&last[i]), *after = connected_network(&now[j]);
            int same = before && after && !strcmp(before->ssid, after->ssid) && before->secured == after->secured;
            if (before && !same)
                add_notification(&batch, &last[i].id, ACM_DISCONNECTED);
            if (after && !same)
                add_notification(&batch, &now[j].id, ACM_CONNECTION_COMPLETE);
        }
        for (int j = 0; j < count; j++) {
            int i = 0;
            while (i < last_count && memcmp(&now[j].id, &last[i].id, sizeof(VS_GUID)))
                i++;
            if (i == last_count) {
                add_notification(&batch, &now[j].id, ACM_INTERFACE_ARRIVAL);
                if (connected_network(&now[j]))
                    add_notification(&batch, &now[j].id, ACM_CONNECTION_COMPLETE);
            }
        }
        memcpy(last, now, sizeof(now[0]) * (size_t)count);
        last_count = count;
        /* The callback runs on a thread of its own that ends after it, so the runtime never
           keeps this watching thread. */
        pthread_t sender;
        if (batch.count && pthread_create(&sender, NULL, send_batch, &batch) == 0)
            pthread_join(sender, NULL);
    }
    return NULL;
}

DWORD WlanRegisterNotification(void *handle, DWORD source, int ignore_duplicate, WLAN_NOTIFICATION_CALLBACK cb, void *context, void *reserved, DWORD *previous)
{
    (void)handle;
    (void)ignore_duplicate;
    (void)reserved;
    pthread_mutex_lock(&lock);
    if (previous)
        *previous = callback ? WLAN_NOTIFICATION_SOURCE_ACM : 0;
    callback = source ? cb : NULL;
    callback_context = context;
    if (callback && !watcher_started) {
        pthread_t watcher;
        char path[4096];
        watcher_started = 1;
        vs_state_path("wlan.txt", path, sizeof path);
        last_count = load_wifi(last);
        stamp = vs_file_stamp(path);
        pthread_create(&watcher, NULL, watch_wifi, NULL);
        pthread_detach(watcher);
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

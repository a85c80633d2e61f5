/* Stand-in for the Windows wininet.dll under Mono: the machine is connected through its LAN. */
#include <stdint.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(uint32_t *flags, uint32_t reserved)
{
    (void)reserved;
    *flags = INTERNET_CONNECTION_LAN;
    return 1;
}

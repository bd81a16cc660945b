/*
 * Stand-in for Windows' Wininet.dll, built into libWininet.so beside LanbeRio.exe so that
 * Mono resolves Program's [DllImport("Wininet.dll")]. It answers InternetGetConnectedState from
 * this machine's network interfaces: connected when an interface other than loopback is up.
 */
#include <stddef.h>
#include <ifaddrs.h>
#include <net/if.h>

int InternetGetConnectedState(int *connDescription, int reserved)
{
    struct ifaddrs *list, *ifa;
    int connected = 0;
    (void)reserved;
    *connDescription = 0;
    if (getifaddrs(&list) != 0)
        return 0;
    for (ifa = list; ifa != NULL; ifa = ifa->ifa_next)
        if ((ifa->ifa_flags & IFF_UP) && !(ifa->ifa_flags & IFF_LOOPBACK))
            connected = 1;
    freeifaddrs(list);
    return connected;
}

/* Stand-in for GetTcpTable from Windows' iphlpapi.dll, built as libiphlpapi.so for Mono.
   Reads this machine's IPv4 TCP table from /proc/net/tcp and writes it in the MIB_TCPTABLE
   layout: a 4-byte count, then one 20-byte row a connection (state, local address, local port,
   remote address, remote port), addresses and ports in network byte order. */
#include <arpa/inet.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define ERROR_INSUFFICIENT_BUFFER 122

/* MIB_TCP_STATE for the kernel's states 1 (ESTABLISHED) to 11 (CLOSING). */
static const uint32_t mib_state[] = { 0, 5, 3, 4, 6, 7, 11, 1, 8, 10, 2, 9 };

int GetTcpTable(void *table, unsigned *size, int order)
{
    unsigned local_addr, local_port, remote_addr, remote_port, state;
    uint32_t count = 0, row[5];
    char line[512];
    FILE *f = fopen("/proc/net/tcp", "r");
    (void)order; /* the kernel's order is kept */
    if (f == NULL)
        return 1;
    if (fgets(line, sizeof line, f) == NULL)
        line[0] = 0; /* the header */
    while (fgets(line, sizeof line, f) != NULL) {
        if (sscanf(line, " %*u: %8X:%4X %8X:%4X %2X", &local_addr, &local_port,
                   &remote_addr, &remote_port, &state) != 5)
            continue;
        row[0] = state < 12 ? mib_state[state] : 0;
        row[1] = local_addr;
        row[2] = htons((uint16_t)local_port);
        row[3] = remote_addr;
        row[4] = htons((uint16_t)remote_port);
        if (4 + (count + 1) * sizeof row <= *size)
            memcpy((char *)table + 4 + count * sizeof row, row, sizeof row);
        count++;
    }
    fclose(f);
    if (*size < 4 + count * sizeof row) {
        *size = 4 + count * sizeof row;
        return ERROR_INSUFFICIENT_BUFFER;
    }
    memcpy(table, &count, 4);
    return 0;
}

/*
 * Stand-in for the Windows CE cellular library cellcore.dll: this machine has no phone line.
 */
#include <stdint.h>

int32_t lineGetGeneralInfo(intptr_t line, uint8_t *info) { return (int32_t)0x80000048; /* LINEERR_NODEVICE */ }

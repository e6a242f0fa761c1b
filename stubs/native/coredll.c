/*
 * Stand-in for the Windows CE system library coredll.dll (every spelling the sources use is mapped
 * here by TouchAlarm.exe.config). Scheduled runs are kept in CeRunAppAtTime.txt and the LED
 * (vibrator) state in NLedSetDevice.txt, both beside the program; the rest answers from this
 * machine (clock, X display size, time zone) or plainly, as a phone without a line or notifications.
 */
#include "record.h"
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <time.h>

typedef struct { uint16_t year, month, day_of_week, day, hour, minute, second, ms; } SYSTEMTIME;

#define ERROR_NOT_SUPPORTED 50
#define ERROR_INSUFFICIENT_BUFFER 122
#define LINEERR_NODEVICE 0x80000048
#define TICKS_1601_TO_1970 116444736000000000LL

/* One line per program: its path and the time it is to be started; a year before 1601 cancels. */
int CeRunAppAtTime(const char *app, const SYSTEMTIME *t)
{
    char path[4096], line[4096], kept[65536] = "";
    FILE *f;
    record_path(path, sizeof path, "CeRunAppAtTime.txt");
    if ((f = fopen(path, "r"))) {
        while (fgets(line, sizeof line, f)) {
            char *tab = strchr(line, '\t');
            if (tab && (size_t)(tab - line) == strlen(app) && strncmp(line, app, tab - line) == 0)
                continue;
            if (strlen(kept) + strlen(line) < sizeof kept)
                strcat(kept, line);
        }
        fclose(f);
    }
    if (!(f = fopen(path, "w")))
        return 0;
    fputs(kept, f);
    if (t && t->year >= 1601)
        fprintf(f, "%s\t%04u-%02u-%02u %02u:%02u:%02u\n", app, t->year, t->month, t->day,
                t->hour, t->minute, t->second);
    fclose(f);
    return 1;
}

void SystemIdleTimerReset(void) {}

void SetSystemPowerState(uint32_t state, uint32_t flags, uint32_t options) {}

uint32_t GetTickCount(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint32_t)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}

/* SM_CXSCREEN (0) and SM_CYSCREEN (1): the size of the X display the program runs on. */
int GetSystemMetrics(uint32_t index)
{
    static int size[2] = { -1, -1 };
    if (size[0] < 0) {
        void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
        void *(*open_display)(const char *) = x11 ? dlsym(x11, "XOpenDisplay") : NULL;
        void *display = open_display ? open_display(NULL) : NULL;
        size[0] = size[1] = 0;
        if (display) {
            int (*screen)(void *) = dlsym(x11, "XDefaultScreen");
            int (*width)(void *, int) = dlsym(x11, "XDisplayWidth");
            int (*height)(void *, int) = dlsym(x11, "XDisplayHeight");
            int (*close_display)(void *) = dlsym(x11, "XCloseDisplay");
            size[0] = width(display, screen(display));
            size[1] = height(display, screen(display));
            close_display(display);
        }
    }
    return index < 2 ? size[index] : 0;
}

intptr_t SendMessage(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { return 0; }

/* One LED, the vibrator. */
int NLedGetDeviceInfo(uint32_t id, int *count)
{
    if (id != 0 || !count)
        return 0;
    *count = 1;
    return 1;
}

typedef struct { uint32_t led_num, off_on_blink; int32_t total, on, off, meta_on, meta_off; } NLED_SETTINGS_INFO;

int NLedSetDevice(uint32_t id, const NLED_SETTINGS_INFO *info)
{
    static const char *names[] = { "OFF", "ON", "BLINK" };
    static char last_on[32] = "never";
    char path[4096];
    FILE *f;
    time_t now = time(NULL);
    if (id != 2 || !info || info->led_num != 0 || info->off_on_blink > 2)
        return 0;
    record_path(path, sizeof path, "NLedSetDevice.txt");
    if (!(f = fopen(path, "w")))
        return 0;
    if (info->off_on_blink == 1)
        strftime(last_on, sizeof last_on, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(f, "vibrator %s\nlast on: %s\n", names[info->off_on_blink], last_on);
    fclose(f);
    return 1;
}

static uint32_t wave_volume = 0xFFFFFFFF;

int waveOutGetVolume(intptr_t hwo, uint32_t *volume)
{
    *volume = wave_volume;
    return 0;
}

int waveOutSetVolume(intptr_t hwo, uint32_t volume)
{
    wave_volume = volume;
    return 0;
}

/* There is no sound device: the call is answered as done. */
int PlaySound(const void *sound, intptr_t module, int flags) { return 1; }

/* The device contexts are the renderer's own; nothing is blended here. */
int AlphaBlend(intptr_t dest, int xd, int yd, int wd, int hd, intptr_t src, int xs, int ys, int ws,
               int hs, uint32_t blend) { return 1; }

/* IOCTL_HAL_GET_DEVICEID: the DEVICE_ID layout, filled from this machine's /etc/machine-id. */
int KernelIoControl(int code, void *in, int in_size, uint8_t *out, int out_size, int *returned)
{
    uint8_t id[16];
    char hex[33] = "";
    int32_t header[5] = { 20 + 16, 20, 8, 28, 8 };
    FILE *f = fopen("/etc/machine-id", "r");
    if (code != ((0x101 << 16) | (21 << 2)) || !f || fscanf(f, "%32s", hex) != 1 || strlen(hex) != 32) {
        if (f)
            fclose(f);
        errno = ERROR_NOT_SUPPORTED;
        return 0;
    }
    fclose(f);
    for (int i = 0; i < 16; i++)
        sscanf(hex + 2 * i, "%2hhx", &id[i]);
    if (out_size < header[0]) {
        memcpy(out, header, 4);
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    memcpy(out, header, sizeof header);
    memcpy(out + 20, id, 16);
    *returned = header[0];
    return 1;
}

/* No notifications are scheduled on this machine. */
int CeGetUserNotificationHandles(intptr_t *handles, int count, int *needed)
{
    *needed = 0;
    return 1;
}

int CeGetUserNotification(intptr_t handle, int size, int *needed, void *buffer)
{
    *needed = 0;
    errno = 6; /* ERROR_INVALID_HANDLE */
    return 0;
}

int CeClearUserNotification(intptr_t handle)
{
    errno = 6;
    return 0;
}

int FileTimeToLocalFileTime(const int64_t *utc, int64_t *local)
{
    time_t t = (time_t)((*utc - TICKS_1601_TO_1970) / 10000000);
    struct tm tm;
    localtime_r(&t, &tm);
    *local = *utc + (int64_t)tm.tm_gmtoff * 10000000;
    return 1;
}

int FileTimeToSystemTime(const int64_t *file_time, SYSTEMTIME *st)
{
    int64_t ticks = *file_time - TICKS_1601_TO_1970;
    time_t t = (time_t)(ticks / 10000000 - (ticks % 10000000 < 0));
    struct tm tm;
    gmtime_r(&t, &tm);
    st->year = tm.tm_year + 1900;
    st->month = tm.tm_mon + 1;
    st->day_of_week = tm.tm_wday;
    st->day = tm.tm_mday;
    st->hour = tm.tm_hour;
    st->minute = tm.tm_min;
    st->second = tm.tm_sec;
    st->ms = (uint16_t)(((ticks % 10000000) + 10000000) % 10000000 / 10000);
    return 1;
}

/* TAPI: this machine has no phone line. */
int32_t lineInitializeEx(intptr_t *line_app, intptr_t instance, intptr_t callback, const char *name,
                         int32_t *devices, uint32_t *version, void *params)
{
    *line_app = 0;
    *devices = 0;
    return (int32_t)LINEERR_NODEVICE;
}

int32_t lineNegotiateAPIVersion(intptr_t app, int32_t device, uint32_t low, uint32_t high,
                                int32_t *version, void *extension) { return (int32_t)LINEERR_NODEVICE; }

int32_t lineOpen(intptr_t app, int32_t device, intptr_t *line, int32_t version, int32_t ext,
                 intptr_t instance, int32_t privileges, int32_t media, intptr_t params)
{
    *line = 0;
    return (int32_t)LINEERR_NODEVICE;
}

int32_t lineGetAddressCaps(intptr_t app, int32_t device, int32_t address, int32_t version,
                           int32_t ext, uint8_t *caps) { return (int32_t)LINEERR_NODEVICE; }

int32_t lineClose(intptr_t line) { return (int32_t)LINEERR_NODEVICE; }

int32_t lineShutdown(intptr_t app) { return (int32_t)LINEERR_NODEVICE; }

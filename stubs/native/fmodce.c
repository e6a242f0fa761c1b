/*
 * Stand-in for the FMOD sound library fmodce.dll (FSOUND API) as FMODCEPlayer calls it. Nothing is
 * heard: a stream opens only when its file exists, and what the player does with it (playing or
 * stopped, looping, volume) is kept in fmodce.txt beside the program.
 */
#include "record.h"
#include <dirent.h>
#include <stdint.h>
#include <stdlib.h>
#include <strings.h>
#include <sys/stat.h>

#define ERR_NONE 0
#define ERR_UNINITIALIZED 2
#define ERR_FILE_NOTFOUND 9
#define ERR_INVALID_PARAM 11
#define LOOP_NORMAL 2

static struct { char file[4096]; int mode, loop_count, volume, playing; } stream;
static int initialized, error, open_handle;

static void save(void)
{
    char path[4096];
    FILE *f;
    record_path(path, sizeof path, "fmodce.txt");
    if (!(f = fopen(path, "w")))
        return;
    fprintf(f, "state: %s\nfile: %s\nloop: %s\nvolume: %d\n", stream.playing ? "playing" : "stopped",
            stream.file, (stream.mode & LOOP_NORMAL) && stream.loop_count != 0 ? "yes" : "no", stream.volume);
    fclose(f);
}

/* The player hands Windows paths, lower-cased: each part is looked up without regard to case. */
static int resolve(const char *name, char *out, size_t size)
{
    char copy[4096], *part, *save_ptr;
    struct stat st;
    snprintf(copy, sizeof copy, "%s", name);
    for (char *c = copy; *c; c++)
        if (*c == '\\')
            *c = '/';
    snprintf(out, size, "%s", copy[0] == '/' ? "" : ".");
    for (part = strtok_r(copy, "/", &save_ptr); part; part = strtok_r(NULL, "/", &save_ptr)) {
        DIR *dir = opendir(out[0] ? out : "/");
        struct dirent *entry;
        const char *found = NULL;
        while (dir && (entry = readdir(dir)))
            if (strcasecmp(entry->d_name, part) == 0) {
                found = entry->d_name;
                break;
            }
        size_t len = strlen(out);
        snprintf(out + len, size - len, "/%s", found ? found : part);
        if (dir)
            closedir(dir);
        if (!found)
            return 0;
    }
    return stat(out, &st) == 0 && S_ISREG(st.st_mode);
}

int FSOUND_Init(int mixrate, int channels, int flags)
{
    initialized = 1;
    error = ERR_NONE;
    return 1;
}

intptr_t FSOUND_Stream_Open(const char *data, int mode, int offset, int length)
{
    char file[4096];
    if (!initialized) {
        error = ERR_UNINITIALIZED;
        return 0;
    }
    if (!data || !resolve(data, file, sizeof file)) {
        error = ERR_FILE_NOTFOUND;
        return 0;
    }
    snprintf(stream.file, sizeof stream.file, "%s", file);
    stream.mode = mode;
    stream.loop_count = (mode & LOOP_NORMAL) ? -1 : 0;
    stream.volume = 255;
    stream.playing = 0;
    error = ERR_NONE;
    return open_handle = 1;
}

int FSOUND_GetError(void) { return error; }

static int valid(intptr_t handle)
{
    error = initialized && handle && handle == open_handle ? ERR_NONE : ERR_INVALID_PARAM;
    return error == ERR_NONE;
}

int FSOUND_Stream_SetLoopCount(intptr_t handle, int count)
{
    if (!valid(handle))
        return 0;
    stream.loop_count = count;
    return 1;
}

int FSOUND_Stream_SetBufferSize(int ms) { return ms > 0; }

int FSOUND_Sample_SetDefaults(intptr_t handle, int frequency, int volume, int pan, int priority)
{
    if (!valid(handle))
        return 0;
    if (volume >= 0)
        stream.volume = volume > 255 ? 255 : volume;
    return 1;
}

int FSOUND_Stream_Play(int channel, intptr_t handle)
{
    if (!valid(handle))
        return -1;
    stream.playing = 1;
    save();
    return 0;
}

int FSOUND_SetVolumeAbsolute(int channel, int volume)
{
    if (!initialized || channel != 0 || !stream.playing)
        return 0;
    stream.volume = volume < 0 ? 0 : volume > 255 ? 255 : volume;
    save();
    return 1;
}

int FSOUND_Stream_Stop(intptr_t handle)
{
    if (!valid(handle))
        return 0;
    stream.playing = 0;
    save();
    return 1;
}

int FSOUND_Close(void)
{
    if (stream.playing) {
        stream.playing = 0;
        save();
    }
    initialized = 0;
    open_handle = 0;
    return 1;
}

/*
 * Shared by the native stand-ins: the path of a record file kept beside the stand-in library,
 * that is in the program folder, so that what the phone would have done can be read afterwards.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

static void record_path(char *out, size_t size, const char *name)
{
    Dl_info info;
    const char *slash = NULL;
    if (dladdr((void *)record_path, &info) && info.dli_fname)
        slash = strrchr(info.dli_fname, '/');
    if (slash)
        snprintf(out, size, "%.*s/%s", (int)(slash - info.dli_fname), info.dli_fname, name);
    else
        snprintf(out, size, "%s", name);
}

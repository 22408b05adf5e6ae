/*
 * Stand-in for the Windows host's path handling, for Mono: the program builds paths with '\'
 * separators. Mono's MONO_IOMAP maps them for managed file access, but System.Drawing hands its
 * paths to libgdiplus, which opens them with fopen. Preloaded (LD_PRELOAD), this library maps
 * every '\' in a path given to fopen to '/', as Windows reads it, then calls the real fopen.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static FILE *open_mapped(const char *name, const char *path, const char *mode)
{
    FILE *(*real)(const char *, const char *) = (FILE *(*)(const char *, const char *))dlsym(RTLD_NEXT, name);
    if (path == NULL || strchr(path, '\\') == NULL)
        return real(path, mode);
    char *copy = strdup(path);
    if (copy == NULL)
        return real(path, mode);
    for (char *c = copy; *c; c++)
        if (*c == '\\') *c = '/';
    FILE *f = real(copy, mode);
    free(copy);
    return f;
}

FILE *fopen(const char *path, const char *mode) { return open_mapped("fopen", path, mode); }
FILE *fopen64(const char *path, const char *mode) { return open_mapped("fopen64", path, mode); }

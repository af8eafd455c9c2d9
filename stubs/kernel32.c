/*
 * Stand-in for the Windows loader (kernel32), built as libkernel32.so so that Mono finds it for
 * [DllImport("kernel32")]. Only what FeatureFlagDotNetHelper calls: LoadLibrary and
 * GetProcAddress, over dlopen and dlsym. Backslashes in a path are read as slashes, and a relative
 * path is resolved against the current folder at the call, as Windows does.
 */
#include <dlfcn.h>
#include <limits.h>
#include <stdlib.h>
#include <string.h>

void *LoadLibrary(const char *lpFileName)
{
    char *path;
    char *c;
    char full[PATH_MAX];

    if (lpFileName == NULL || (path = strdup(lpFileName)) == NULL)
        return NULL;
    for (c = path; *c; c++)
    {
        if (*c == '\\')
            *c = '/';
    }
    /* dlopen matches a name it has loaded before without looking at the folder again, so it is
       given the full path. */
    c = realpath(path, full);
    free(path);
    return c == NULL ? NULL : dlopen(full, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *hModule, const char *procName)
{
    if (hModule == NULL || procName == NULL)
        return NULL;
    return dlsym(hModule, procName);
}

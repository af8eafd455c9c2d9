/*
 * Stand-in for the Windows loader (kernel32), built as libkernel32.so so that Mono finds it for
 * [DllImport("kernel32")]. Only what FeatureFlagDotNetHelper calls: LoadLibrary and
 * GetProcAddress, over dlopen and dlsym. Backslashes in a path are read as slashes.
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

void *LoadLibrary(const char *lpFileName)
{
    char *path;
    char *c;
    void *module;

    if (lpFileName == NULL || (path = strdup(lpFileName)) == NULL)
        return NULL;
    for (c = path; *c; c++)
    {
        if (*c == '\\')
            *c = '/';
    }
    module = dlopen(path, RTLD_NOW | RTLD_LOCAL);
    free(path);
    return module;
}

void *GetProcAddress(void *hModule, const char *procName)
{
    if (hModule == NULL || procName == NULL)
        return NULL;
    return dlsym(hModule, procName);
}

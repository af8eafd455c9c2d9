/*
 * Stand-in for the Windows loader (kernel32), built as libkernel32.so so that Mono finds it for
 * [DllImport("kernel32")]. Only what FeatureFlagDotNetHelper calls: LoadLibrary in its UTF-16
 * form LoadLibraryW, and GetProcAddress, over dlopen and dlsym. The path is turned into UTF-8,
 * backslashes in it are read as slashes, and a relative path is resolved against the current
 * folder at the call, as Windows does.
 */
#include <dlfcn.h>
#include <iconv.h>
#include <limits.h>
#include <stdint.h>
#include <stdlib.h>

void *LoadLibraryW(const uint16_t *lpFileName)
{
    char path[PATH_MAX];
    char full[PATH_MAX];
    char *in = (char *)lpFileName;
    char *out = path;
    char *c;
    size_t inLeft = 0;
    size_t outLeft = sizeof path - 1;
    iconv_t utf8;

    if (lpFileName == NULL)
        return NULL;
    while (lpFileName[inLeft / 2])
        inLeft += 2;
    if ((utf8 = iconv_open("UTF-8", "UTF-16LE")) == (iconv_t)-1)
        return NULL;
    c = iconv(utf8, &in, &inLeft, &out, &outLeft) == (size_t)-1 ? NULL : path;
    iconv_close(utf8);
    if (c == NULL)
        return NULL;
    *out = '\0';
    for (; *c; c++)
    {
        if (*c == '\\')
            *c = '/';
    }
    /* dlopen matches a name it has loaded before without looking at the folder again, so it is
       given the full path. */
    c = realpath(path, full);
    return c == NULL ? NULL : dlopen(full, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *hModule, const char *procName)
{
    if (hModule == NULL || procName == NULL)
        return NULL;
    return dlsym(hModule, procName);
}

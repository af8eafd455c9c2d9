/*
 * Stand-in for the native feature-flag library, built as a shared object under the Windows name
 * FeatureFlagHelper.dll. It has every export that FeatureFlagDotNetHelper binds, each answering
 * from the name=value lines of FeatureFlagHelper.flags beside the library, read on each call.
 * A named export reads the flag of its own name; the key-taking exports read the key they are
 * given. Strings cross as UTF-16, bool as a 4-byte int. A flag is on when its value is "true" or
 * a nonzero number.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define FLAG_FOUND 0
#define FLAG_NOTFOUND 1
#define VALUE_SIZE 1024

static char *trim(char *s)
{
    char *end;

    while (*s == ' ' || *s == '\t')
        s++;
    end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
        *--end = '\0';
    return s;
}

/* Copies the value of key from the flags file beside this library; returns 1 when found. */
static int read_flag(const char *key, char *value)
{
    Dl_info info;
    char path[4096];
    char line[VALUE_SIZE + 256];
    char *slash;
    FILE *file;
    int found = 0;

    if (!dladdr((void *)read_flag, &info) || info.dli_fname == NULL ||
        strlen(info.dli_fname) + sizeof("FeatureFlagHelper.flags") > sizeof(path))
        return 0;
    strcpy(path, info.dli_fname);
    slash = strrchr(path, '/');
    strcpy(slash ? slash + 1 : path, "FeatureFlagHelper.flags");
    if ((file = fopen(path, "r")) == NULL)
        return 0;
    while (!found && fgets(line, sizeof(line), file) != NULL)
    {
        char *equals = strchr(line, '=');
        if (equals == NULL)
            continue;
        *equals = '\0';
        if (strcmp(trim(line), key) == 0)
        {
            snprintf(value, VALUE_SIZE, "%s", trim(equals + 1));
            found = 1;
        }
    }
    fclose(file);
    return found;
}

static int is_true(const char *value)
{
    return strcasecmp(value, "true") == 0 || strtol(value, NULL, 0) != 0;
}

static int flag_is_on(const char *key)
{
    char value[VALUE_SIZE];
    return read_flag(key, value) && is_true(value);
}

/* UTF-16 key to UTF-8. */
static void key_from_utf16(const uint16_t *in, char *out, size_t size)
{
    size_t n = 0;

    for (; in != NULL && *in && n + 4 < size; in++)
    {
        uint32_t c = *in;
        if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++in - 0xDC00);
        }
        if (c < 0x80)
            out[n++] = (char)c;
        else if (c < 0x800)
        {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            out[n++] = (char)(0xF0 | (c >> 18));
            out[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = '\0';
}

/* UTF-8 value to UTF-16, writing at most size units including the terminator. */
static void value_to_utf16(const unsigned char *in, uint16_t *out, int size)
{
    int n = 0;

    while (*in && n + 1 < size)
    {
        uint32_t c = *in++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more)
            c &= 0x3F >> more;
        for (; more && (*in & 0xC0) == 0x80; more--)
            c = (c << 6) | (*in++ & 0x3F);
        if (c >= 0x10000)
        {
            if (n + 2 >= size)
                break;
            out[n++] = (uint16_t)(0xD800 + ((c - 0x10000) >> 10));
            out[n++] = (uint16_t)(0xDC00 + ((c - 0x10000) & 0x3FF));
        }
        else
            out[n++] = (uint16_t)c;
    }
    out[n] = 0;
}

#define NAMED_FLAG(name) int name(void) { return flag_is_on(#name); }

NAMED_FLAG(isAuthmanLiteEnabled)
NAMED_FLAG(isLongLivedTokenEnabled)
NAMED_FLAG(isConnectionLeaseEnabled)
NAMED_FLAG(isSentryCrashReportingEnabled)
NAMED_FLAG(isIcaFileInMemoryEnabled)
NAMED_FLAG(isSendNetworkInfoToCASEnabled)
NAMED_FLAG(isHTTPRedirectionEnabled)
NAMED_FLAG(isUserAgentControllerEnabled)
NAMED_FLAG(isTokenStoringEnabled)
NAMED_FLAG(isConfigAccountFromSelfServiceEnabled)
NAMED_FLAG(isSoftwareRenderingEnabledforSelfService)
NAMED_FLAG(isAnalyticsBufferingEnabled)
NAMED_FLAG(isAccountMigrationEnabled)
NAMED_FLAG(isEdgeWebviewEnabled)
NAMED_FLAG(isOverLayGreyScreenRemovalEnabled)
NAMED_FLAG(UseWorkspaceBrowserAsSystemBrowser)
NAMED_FLAG(isWorkspaceBrowserSSOEnabled)
NAMED_FLAG(isJumpListSupportEnabled)
NAMED_FLAG(isStartMenuActionsSupportEnabled)
NAMED_FLAG(isReconnectionPromptEnabled)
NAMED_FLAG(isNewLaunchExpEnabled)
NAMED_FLAG(isPerformanceInstrumentationEnabled)
NAMED_FLAG(isAppProtectionAntiDllInjectionEnabled)
NAMED_FLAG(isPolicyDocVerificationEnabled)
NAMED_FLAG(isAppProtectionScreenShotToastEnabled)
NAMED_FLAG(isQuickDesktopLaunchEnabled)
NAMED_FLAG(isWorkspaceBrowserGACSEnabled)
NAMED_FLAG(isOpenCWBOutsideCWAEnabled)
NAMED_FLAG(isMakeWorkBrowserEnabled)

int isSilentAutoUpdateEnabled(int isProcessImpersonationNeeded)
{
    (void)isProcessImpersonationNeeded;
    return flag_is_on("isSilentAutoUpdateEnabled");
}

int GetUpdaterChannelingConfig(void)
{
    char value[VALUE_SIZE];
    return read_flag("GetUpdaterChannelingConfig", value) ? (int)strtol(value, NULL, 0) : 0;
}

int isFeatureEnabled(const uint16_t *strFlagKey, int *FeatureFlagStatus)
{
    char key[VALUE_SIZE];
    char value[VALUE_SIZE];

    key_from_utf16(strFlagKey, key, sizeof(key));
    *FeatureFlagStatus = read_flag(key, value) ? FLAG_FOUND : FLAG_NOTFOUND;
    return *FeatureFlagStatus == FLAG_FOUND && is_true(value);
}

int getFeatureFlagStringValue(const uint16_t *strFlagKey, uint16_t *strFlagVal, int FlagValSize)
{
    char key[VALUE_SIZE];
    char value[VALUE_SIZE];
    int found;

    key_from_utf16(strFlagKey, key, sizeof(key));
    found = read_flag(key, value);
    if (!found)
        value[0] = '\0';
    if (FlagValSize > 0)
        value_to_utf16((const unsigned char *)value, strFlagVal, FlagValSize);
    return found ? FLAG_FOUND : FLAG_NOTFOUND;
}

int getFeatureFlagDwordValue(const uint16_t *strFlagKey, int *FeatureFlagStatus)
{
    char key[VALUE_SIZE];
    char value[VALUE_SIZE];

    key_from_utf16(strFlagKey, key, sizeof(key));
    *FeatureFlagStatus = read_flag(key, value) ? FLAG_FOUND : FLAG_NOTFOUND;
    return *FeatureFlagStatus == FLAG_FOUND ? (int)strtoul(value, NULL, 0) : 0;
}

void getPluginsFeatureFlagStatusForCsharp(int pluginCount, const uint16_t **pluginIds, int *pluginStatus,
                                          int isProcessImpersonationNeeded)
{
    char key[VALUE_SIZE];
    int i;

    (void)isProcessImpersonationNeeded;
    for (i = 0; i < pluginCount; i++)
    {
        key_from_utf16(pluginIds[i], key, sizeof(key));
        pluginStatus[i] = flag_is_on(key);
    }
}

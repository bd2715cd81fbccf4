/* Stand-in for the game's native iOS framework bound by SDKBrigde through "__Internal":
   the eight framework_* functions with plain answers read off this machine (uname, LANG).
   Build: gcc -shared -fPIC -o stubs/native/libframework.so stubs/native/framework.c
   Load with LD_PRELOAD so Mono finds the symbols in the process. Strings are strdup'd. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/utsname.h>

static struct utsname u;

static char *info(void)
{
    uname(&u);
    return u.release;
}

void framework_hello(void) { puts("framework: hello"); fflush(stdout); }

void framework_message(const char *message) { printf("framework: %s\n", message); fflush(stdout); }

/* No advertising id on this machine: the zero id of a device limiting ad tracking. */
char *framework_getAdsId(void) { return strdup("00000000-0000-0000-0000-000000000000"); }

char *framework_getDeviceType(void) { info(); return strdup(u.machine); }

/* Country from LANG (e.g. en_US.UTF-8 gives US), else US. */
char *framework_getCountryCode(void)
{
    const char *l = getenv("LANG");
    const char *p = l ? strchr(l, '_') : NULL;
    return p && strlen(p) >= 3 ? strndup(p + 1, 2) : strdup("US");
}

/* No mobile carrier on this machine. */
char *framework_getCarrierNetwork(void) { return strdup(""); }

char *framework_getOSVersion(void) { return strdup(info()); }

char *framework_getUserAgent(void)
{
    char b[256];
    info();
    snprintf(b, sizeof b, "Mozilla/5.0 (%s %s; %s)", u.sysname, u.release, u.machine);
    return strdup(b);
}

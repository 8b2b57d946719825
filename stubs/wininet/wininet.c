/* Stands in for WinINet's cookie store (wininet.dll is Windows'): the cookies of the process, kept
   in memory per host. Built to libwininet.so, which Mono loads for DllImport("wininet.dll") from
   the exe's folder. Strings are UTF-8, as Mono passes them; sizes are in characters. */
#include <stdio.h>
#include <string.h>
#include <strings.h>

#define INTERNET_COOKIE_HTTPONLY 0x2000
#define MAX_COOKIES 256

static struct { char host[256], pair[1024]; int httponly; } cookies[MAX_COOKIES];
static int count;

static void host_of(const char *url, char *host)
{
    const char *start = strstr(url, "://");
    size_t n;
    start = start ? start + 3 : url;
    n = strcspn(start, ":/?#");
    if (n > 255) n = 255;
    memcpy(host, start, n);
    host[n] = 0;
}

/* data is a Set-Cookie value, "name=value; attributes", or "value; attributes" when name is given.
   An HttpOnly cookie is taken only with INTERNET_COOKIE_HTTPONLY. */
int InternetSetCookieEx(const char *url, const char *name, const char *data, unsigned flags, void *reserved)
{
    char host[256], pair[1024];
    size_t n = strcspn(data, ";"), k;
    const char *attribute;
    int i, httponly = 0;
    for (attribute = data + n; *attribute; attribute++)
        if (strncasecmp(attribute, "httponly", 8) == 0) httponly = 1;
    if (httponly && !(flags & INTERNET_COOKIE_HTTPONLY)) return 0;
    while (*data == ' ') data++, n--;
    snprintf(pair, sizeof pair, "%s%s%.*s", name ? name : "", name ? "=" : "", (int)n, data);
    host_of(url, host);
    k = strcspn(pair, "=") + 1;
    for (i = 0; i < count; i++)
        if (strcmp(cookies[i].host, host) == 0 && strncmp(cookies[i].pair, pair, k) == 0) break;
    if (i == MAX_COOKIES) return 0;
    if (i == count) count++;
    strcpy(cookies[i].host, host);
    strcpy(cookies[i].pair, pair);
    cookies[i].httponly = httponly;
    return 1;
}

/* Writes "name=value; name2=value2" of the url's host into data; *size is the buffer's capacity
   going in and the length written coming out. HttpOnly cookies only with INTERNET_COOKIE_HTTPONLY. */
int InternetGetCookieEx(const char *url, const char *name, char *data, unsigned *size, int flags, void *reserved)
{
    char host[256];
    size_t length = 0, n;
    int i;
    host_of(url, host);
    for (i = 0; i < count; i++)
    {
        if (strcmp(cookies[i].host, host) != 0 || (cookies[i].httponly && !(flags & INTERNET_COOKIE_HTTPONLY))) continue;
        n = strlen(cookies[i].pair);
        if (length + n + 3 > *size) return 0;
        if (length) memcpy(data + length, "; ", 2), length += 2;
        memcpy(data + length, cookies[i].pair, n + 1);
        length += n;
    }
    *size = length;
    return length > 0;
}

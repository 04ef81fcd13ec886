/* Stand-in for the kernel32 functions GetPrivateProfileString and GetSystemDefaultLangID, used under Mono through a dllmap. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Trim leading and trailing whitespace in place; returns the start. */
static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* Copy src into dst (nSize bytes), truncated and NUL-terminated; returns bytes copied. */
static int copy_out(char *dst, int nSize, const char *src)
{
    size_t n;
    if (dst == NULL || nSize <= 0)
        return 0;
    n = strlen(src);
    if (n > (size_t)(nSize - 1))
        n = (size_t)(nSize - 1);
    memcpy(dst, src, n);
    dst[n] = '\0';
    return (int)n;
}

int GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                            char *lpReturnedString, int nSize, const char *lpFileName)
{
    char path[4096], line[4096], *p, *eq;
    const char *def = lpDefault ? lpDefault : "";
    int in_section = 0, n;
    FILE *f;

    if (lpAppName == NULL || lpKeyName == NULL || lpFileName == NULL)
        return copy_out(lpReturnedString, nSize, def);
    snprintf(path, sizeof path, "%s", lpFileName);
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    f = fopen(path, "r");
    if (f == NULL)
        return copy_out(lpReturnedString, nSize, def);
    while (fgets(line, sizeof line, f) != NULL) {
        p = trim(line); /* also removes '\r' and '\n' */
        if (*p == '\0' || *p == ';' || *p == '#')
            continue;
        if (*p == '[') {
            char *close = strchr(p, ']');
            if (close != NULL) {
                *close = '\0';
                in_section = strcasecmp(trim(p + 1), lpAppName) == 0;
            }
            continue;
        }
        if (!in_section || (eq = strchr(p, '=')) == NULL)
            continue;
        *eq = '\0';
        if (strcasecmp(trim(p), lpKeyName) == 0) {
            n = copy_out(lpReturnedString, nSize, trim(eq + 1));
            fclose(f);
            return n;
        }
    }
    fclose(f);
    return copy_out(lpReturnedString, nSize, def);
}

unsigned short GetSystemDefaultLangID(void)
{
    static const struct { const char *code; unsigned short id; } langs[] = {
        {"ar", 0x01}, {"bg", 0x02}, {"ca", 0x03}, {"zh", 0x04}, {"cs", 0x05}, {"da", 0x06},
        {"de", 0x07}, {"el", 0x08}, {"en", 0x09}, {"es", 0x0a}, {"fi", 0x0b}, {"fr", 0x0c},
        {"he", 0x0d}, {"hu", 0x0e}, {"is", 0x0f}, {"it", 0x10}, {"ja", 0x11}, {"ko", 0x12},
        {"nl", 0x13}, {"nb", 0x14}, {"no", 0x14}, {"pl", 0x15}, {"pt", 0x16}, {"ro", 0x18},
        {"ru", 0x19}, {"hr", 0x1a}, {"sk", 0x1b}, {"sv", 0x1d}, {"th", 0x1e}, {"tr", 0x1f},
    };
    const unsigned short sublang = 1 << 10; /* SUBLANG_DEFAULT */
    const char *loc = getenv("LC_ALL");
    char lang[16];
    size_t n, i;

    if (loc == NULL || *loc == '\0')
        loc = getenv("LANG");
    if (loc == NULL || *loc == '\0')
        return sublang | 0x09;
    n = strcspn(loc, "_.@");
    if (n >= sizeof lang)
        return 0x0000;
    memcpy(lang, loc, n);
    lang[n] = '\0';
    if (strcmp(lang, "C") == 0 || strcmp(lang, "POSIX") == 0)
        return sublang | 0x09;
    for (i = 0; i < sizeof langs / sizeof langs[0]; i++)
        if (strcasecmp(lang, langs[i].code) == 0)
            return sublang | langs[i].id;
    return 0x0000; /* LANG_NEUTRAL */
}

/*
 * Stand-in for the Windows INI functions that IniFile.cs imports from kernel32
 * (WritePrivateProfileStringW, GetPrivateProfileString). Mono's dllmap in
 * Mireto.DP.Core.dll.config points the imports at this library.
 * Files are plain "[section]" / "key=value" text in UTF-8; backslashes in the
 * path are read as slashes. Section and key names match without regard to case.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>

typedef struct { char *text; } line_t;

static char *utf16_to_utf8(const uint16_t *s)
{
    size_t n = 0, i = 0, o = 0;
    char *r;
    if (!s) return NULL;
    while (s[n]) n++;
    r = malloc(n * 4 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80) r[o++] = (char)c;
        else if (c < 0x800) { r[o++] = 0xC0 | (c >> 6); r[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { r[o++] = 0xE0 | (c >> 12); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
        else { r[o++] = 0xF0 | (c >> 18); r[o++] = 0x80 | ((c >> 12) & 0x3F); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
    }
    r[o] = 0;
    return r;
}

static char *unix_path(const char *p)
{
    char *r = strdup(p), *c;
    for (c = r; *c; c++) if (*c == '\\') *c = '/';
    return r;
}

static char *trim(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t') s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

/* Reads the file into lines; returns the count (0 when the file is missing). */
static int read_lines(const char *path, line_t **out)
{
    FILE *f = fopen(path, "r");
    char buf[65536];
    int n = 0, cap = 16;
    line_t *l = malloc(sizeof(line_t) * cap);
    if (f) {
        while (fgets(buf, sizeof buf, f)) {
            size_t k = strlen(buf);
            while (k && (buf[k - 1] == '\n' || buf[k - 1] == '\r')) buf[--k] = 0;
            if (n == cap) { cap *= 2; l = realloc(l, sizeof(line_t) * cap); }
            l[n++].text = strdup(buf);
        }
        fclose(f);
    }
    *out = l;
    return n;
}

static int is_section(const char *t, const char *section)
{
    char tmp[65536], *s;
    strncpy(tmp, t, sizeof tmp - 1);
    tmp[sizeof tmp - 1] = 0;
    s = trim(tmp);
    if (*s != '[') return 0;
    if (!section) return 1;
    s++;
    {
        char *e = strchr(s, ']');
        if (!e) return 0;
        *e = 0;
    }
    return strcasecmp(trim(s), section) == 0;
}

/* Returns the value part when line t holds key, else NULL. */
static const char *key_value(const char *t, const char *key)
{
    const char *eq = strchr(t, '=');
    char name[65536];
    size_t k;
    if (!eq) return NULL;
    k = (size_t)(eq - t);
    if (k >= sizeof name) return NULL;
    memcpy(name, t, k);
    name[k] = 0;
    if (strcasecmp(trim(name), key) != 0) return NULL;
    eq++;
    while (*eq == ' ' || *eq == '\t') eq++;
    return eq;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    char *path = unix_path(file);
    line_t *l;
    int n = read_lines(path, &l), i, in = 0;
    const char *found = NULL;
    int len;
    for (i = 0; i < n && !found; i++) {
        if (is_section(l[i].text, NULL)) { in = is_section(l[i].text, section); continue; }
        if (in && key) found = key_value(l[i].text, key);
    }
    if (!found) found = def ? def : "";
    len = (int)strlen(found);
    if (size > 0) {
        if (len > size - 1) len = size - 1;
        memcpy(ret, found, len);
        ret[len] = 0;
    } else len = 0;
    for (i = 0; i < n; i++) free(l[i].text);
    free(l);
    free(path);
    return len;
}

int64_t WritePrivateProfileStringW(const uint16_t *wsection, const uint16_t *wkey,
                                   const uint16_t *wval, const uint16_t *wfile)
{
    char *section = utf16_to_utf8(wsection), *key = utf16_to_utf8(wkey);
    char *val = utf16_to_utf8(wval), *file = utf16_to_utf8(wfile);
    char *path;
    line_t *l;
    int n, i, in = 0, sec_start = -1, done = 0;
    FILE *f;
    if (!section || !file) return 0;
    path = unix_path(file);
    n = read_lines(path, &l);
    f = fopen(path, "w");
    if (!f) return 0;
    for (i = 0; i < n; i++) {
        if (is_section(l[i].text, NULL)) {
            if (in && !done && key && val) { fprintf(f, "%s=%s\n", key, val); done = 1; }
            in = is_section(l[i].text, section);
            if (in) sec_start = i;
            if (in && !key) continue;            /* no key: the section is removed */
            fprintf(f, "%s\n", l[i].text);
            continue;
        }
        if (in && !key) continue;
        if (in && key && key_value(l[i].text, key)) {
            if (val && !done) { fprintf(f, "%s=%s\n", key, val); done = 1; }
            continue;                            /* no value: the key is removed */
        }
        fprintf(f, "%s\n", l[i].text);
    }
    if (!done && key && val) {
        if (!(in && sec_start >= 0)) fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, val);
    }
    fclose(f);
    for (i = 0; i < n; i++) free(l[i].text);
    free(l);
    free(path); free(section); free(key); free(val); free(file);
    return 1;
}

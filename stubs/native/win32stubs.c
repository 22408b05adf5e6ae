/*
 * Stand-in for the Windows DLL functions that the program calls through [DllImport], for Mono on Linux.
 * Mono finds it through the <dllmap> entries in DisplayStudio2017.exe.config and LORSATRO.dll.config.
 *
 *  KERNEL32  GetPrivateProfileStringW, WritePrivateProfileStringW (UTF-16 strings, CharSet.Unicode),
 *            (Mono also finds these for the declarations without ExactSpelling, by the W suffix),
 *            GetPrivateProfileSectionA (UTF-8 strings: Mono marshals CharSet.Auto as UTF-8 on Linux),
 *            AllocConsole, AttachConsole, FreeConsole.
 *            The INI functions really read and write the file, keeping its encoding (UTF-16 LE/BE with
 *            BOM, UTF-8 with or without BOM, other bytes as Latin-1) and its line ends.
 *  GDI32     CreateCompatibleDC, DeleteDC, SelectObject, DeleteObject, CreateCompatibleBitmap, BitBlt.
 *            Under Mono, Graphics.GetHdc() hands out the libgdiplus GpGraphics* and Bitmap.GetHbitmap()
 *            a new libgdiplus GpBitmap*, so a memory DC is a small record holding its selected bitmap
 *            and BitBlt copies the pixels with libgdiplus itself.
 *  USER32    GetKeyState: whether the key is down on the X display the program runs on ($DISPLAY).
 *            DestroyIcon: Bitmap.GetHicon() under Mono hands out a new libgdiplus GpBitmap*, which it frees.
 *  UXTHEME   SetWindowTheme (S_OK).
 *  WINMM     timeBeginPeriod, timeEndPeriod (TIMERR_NOERROR).
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <X11/Xlib.h>
#include <X11/keysym.h>

typedef uint16_t wchar16;

/* ---------- text helpers ---------- */

typedef struct { char *s; size_t n, cap; } Buf;

static void buf_add(Buf *b, const char *s, size_t n)
{
    if (b->n + n + 1 > b->cap) {
        b->cap = (b->n + n + 1) * 2;
        b->s = realloc(b->s, b->cap);
    }
    memcpy(b->s + b->n, s, n);
    b->n += n;
    b->s[b->n] = 0;
}

static void buf_add_cp(Buf *b, uint32_t c)
{
    char t[4];
    size_t n;
    if (c < 0x80) { t[0] = (char)c; n = 1; }
    else if (c < 0x800) { t[0] = (char)(0xC0 | (c >> 6)); t[1] = (char)(0x80 | (c & 0x3F)); n = 2; }
    else if (c < 0x10000) { t[0] = (char)(0xE0 | (c >> 12)); t[1] = (char)(0x80 | ((c >> 6) & 0x3F)); t[2] = (char)(0x80 | (c & 0x3F)); n = 3; }
    else { t[0] = (char)(0xF0 | (c >> 18)); t[1] = (char)(0x80 | ((c >> 12) & 0x3F)); t[2] = (char)(0x80 | ((c >> 6) & 0x3F)); t[3] = (char)(0x80 | (c & 0x3F)); n = 4; }
    buf_add(b, t, n);
}

/* Next code point of UTF-8 text; returns bytes used. */
static size_t utf8_next(const unsigned char *s, size_t n, uint32_t *c)
{
    if (s[0] < 0x80 || n < 2) { *c = s[0]; return 1; }
    if ((s[0] & 0xE0) == 0xC0) { *c = ((s[0] & 0x1F) << 6) | (s[1] & 0x3F); return 2; }
    if ((s[0] & 0xF0) == 0xE0 && n >= 3) { *c = ((s[0] & 0x0F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F); return 3; }
    if (n >= 4) { *c = ((s[0] & 0x07) << 18) | ((s[1] & 0x3F) << 12) | ((s[2] & 0x3F) << 6) | (s[3] & 0x3F); return 4; }
    *c = s[0];
    return 1;
}

static int utf8_valid(const unsigned char *s, size_t n)
{
    size_t i = 0;
    while (i < n) {
        int k = s[i] < 0x80 ? 0 : (s[i] & 0xE0) == 0xC0 ? 1 : (s[i] & 0xF0) == 0xE0 ? 2 : (s[i] & 0xF8) == 0xF0 ? 3 : -1;
        if (k < 0 || i + k >= n + (k == 0))
            return 0;
        for (int j = 1; j <= k; j++)
            if ((s[i + j] & 0xC0) != 0x80)
                return 0;
        i += k + 1;
    }
    return 1;
}

/* UTF-16 (as Mono hands a CharSet.Unicode string) to a new UTF-8 string; NULL stays NULL. */
static char *from_w(const wchar16 *w)
{
    Buf b = {0};
    if (!w)
        return NULL;
    buf_add(&b, "", 0);
    for (; *w; w++) {
        uint32_t c = *w;
        if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (w[1] - 0xDC00);
            w++;
        }
        buf_add_cp(&b, c);
    }
    return b.s;
}

/* n bytes of UTF-8 to UTF-16 units; returns the count, out gets a new array. */
static size_t to_w(const char *s, size_t n, wchar16 **out)
{
    size_t i = 0, k = 0;
    wchar16 *w = malloc((n * 2 + 1) * sizeof(wchar16));
    while (i < n) {
        uint32_t c;
        i += utf8_next((const unsigned char *)s + i, n - i, &c);
        if (c >= 0x10000) {
            c -= 0x10000;
            w[k++] = (wchar16)(0xD800 + (c >> 10));
            w[k++] = (wchar16)(0xDC00 + (c & 0x3FF));
        } else
            w[k++] = (wchar16)c;
    }
    *out = w;
    return k;
}

static char *trim(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t')
        s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r'))
        *--e = 0;
    return s;
}

/* ---------- INI file: read, change and write ---------- */

enum { ENC_UTF8, ENC_UTF8_BOM, ENC_UTF16LE, ENC_UTF16BE, ENC_LATIN1 };

typedef struct {
    char **lines;  /* UTF-8, without line ends */
    int n;
    int enc;
    const char *nl;
} Ini;

static char *ini_path(const char *file)
{
    /* The program builds its paths with backslashes. */
    char *p = strdup(file);
    for (char *q = p; *q; q++)
        if (*q == '\\')
            *q = '/';
    return p;
}

/* Loads the file; a missing file gives an empty one (UTF-8, CRLF). Returns 0 if it does not exist. */
static int ini_load(const char *file, Ini *ini)
{
    char *path = ini_path(file);
    FILE *f = fopen(path, "rb");
    unsigned char *d = NULL;
    size_t n = 0, i = 0;
    Buf t = {0};

    free(path);
    memset(ini, 0, sizeof *ini);
    ini->nl = "\r\n";
    if (!f)
        return 0;
    for (;;) {
        d = realloc(d, n + 65536);
        size_t r = fread(d + n, 1, 65536, f);
        n += r;
        if (r == 0)
            break;
    }
    fclose(f);

    buf_add(&t, "", 0);
    if (n >= 2 && d[0] == 0xFF && d[1] == 0xFE) ini->enc = ENC_UTF16LE;
    else if (n >= 2 && d[0] == 0xFE && d[1] == 0xFF) ini->enc = ENC_UTF16BE;
    else if (n >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF) ini->enc = ENC_UTF8_BOM;
    else ini->enc = utf8_valid(d, n) ? ENC_UTF8 : ENC_LATIN1;

    if (ini->enc == ENC_UTF16LE || ini->enc == ENC_UTF16BE) {
        int be = ini->enc == ENC_UTF16BE;
        for (i = 2; i + 1 < n; i += 2) {
            uint32_t c = be ? (d[i] << 8 | d[i + 1]) : (d[i + 1] << 8 | d[i]);
            if (c >= 0xD800 && c < 0xDC00 && i + 3 < n) {
                uint32_t c2 = be ? (d[i + 2] << 8 | d[i + 3]) : (d[i + 3] << 8 | d[i + 2]);
                if (c2 >= 0xDC00 && c2 < 0xE000) {
                    c = 0x10000 + ((c - 0xD800) << 10) + (c2 - 0xDC00);
                    i += 2;
                }
            }
            buf_add_cp(&t, c);
        }
    } else if (ini->enc == ENC_LATIN1) {
        for (i = 0; i < n; i++)
            buf_add_cp(&t, d[i]);
    } else
        buf_add(&t, (char *)d + (ini->enc == ENC_UTF8_BOM ? 3 : 0), n - (ini->enc == ENC_UTF8_BOM ? 3 : 0));
    free(d);

    char *nl1 = strchr(t.s, '\n');
    if (nl1 && (nl1 == t.s || nl1[-1] != '\r'))
        ini->nl = "\n";
    for (char *p = t.s; *p;) {
        char *e = strchr(p, '\n');
        size_t len = e ? (size_t)(e - p) : strlen(p);
        if (len && p[len - 1] == '\r')
            len--;
        ini->lines = realloc(ini->lines, (ini->n + 1) * sizeof(char *));
        ini->lines[ini->n] = strndup(p, len);
        ini->n++;
        if (!e)
            break;
        p = e + 1;
    }
    free(t.s);
    return 1;
}

static int ini_save(const char *file, Ini *ini)
{
    char *path = ini_path(file);
    FILE *f = fopen(path, "wb");
    Buf t = {0};
    int ok;

    free(path);
    if (!f)
        return 0;
    buf_add(&t, "", 0);
    for (int i = 0; i < ini->n; i++) {
        buf_add(&t, ini->lines[i], strlen(ini->lines[i]));
        buf_add(&t, ini->nl, strlen(ini->nl));
    }
    if (ini->enc == ENC_UTF16LE || ini->enc == ENC_UTF16BE) {
        wchar16 *w;
        size_t k = to_w(t.s, t.n, &w);
        unsigned char *o = malloc(2 * k + 2);
        int be = ini->enc == ENC_UTF16BE;
        o[0] = be ? 0xFE : 0xFF;
        o[1] = be ? 0xFF : 0xFE;
        for (size_t i = 0; i < k; i++) {
            o[2 + 2 * i + be] = (unsigned char)(w[i] & 0xFF);
            o[2 + 2 * i + !be] = (unsigned char)(w[i] >> 8);
        }
        ok = fwrite(o, 1, 2 * k + 2, f) == 2 * k + 2;
        free(o);
        free(w);
    } else if (ini->enc == ENC_LATIN1) {
        size_t i = 0, k = 0;
        unsigned char *o = malloc(t.n + 1);
        while (i < t.n) {
            uint32_t c;
            i += utf8_next((unsigned char *)t.s + i, t.n - i, &c);
            o[k++] = c < 0x100 ? (unsigned char)c : '?';
        }
        ok = fwrite(o, 1, k, f) == k;
        free(o);
    } else {
        ok = ini->enc != ENC_UTF8_BOM || fwrite("\xEF\xBB\xBF", 1, 3, f) == 3;
        ok = ok && fwrite(t.s, 1, t.n, f) == t.n;
    }
    free(t.s);
    return fclose(f) == 0 && ok;
}

static void ini_free(Ini *ini)
{
    for (int i = 0; i < ini->n; i++)
        free(ini->lines[i]);
    free(ini->lines);
}

/* The last file used stays parsed while its size and time are unchanged, as Windows caches it;
   the program reads the language files one key at a time. Called under ini_lock. */
static struct { char *path; Ini ini; struct stat st; int exists; } cache;

static int same_stat(const struct stat *a, const struct stat *b)
{
    return a->st_size == b->st_size && a->st_mtim.tv_sec == b->st_mtim.tv_sec && a->st_mtim.tv_nsec == b->st_mtim.tv_nsec && a->st_ino == b->st_ino;
}

static Ini *ini_get(const char *file)
{
    char *path = ini_path(file);
    struct stat st;
    int exists = stat(path, &st) == 0;
    if (cache.path && strcmp(cache.path, path) == 0 && exists == cache.exists && (!exists || same_stat(&st, &cache.st))) {
        free(path);
        return &cache.ini;
    }
    if (cache.path) {
        free(cache.path);
        ini_free(&cache.ini);
    }
    cache.path = path;
    cache.exists = exists;
    cache.st = st;
    ini_load(file, &cache.ini);
    return &cache.ini;
}

/* Writes the cached file back and notes its new size and time. */
static int ini_put(const char *file, Ini *ini)
{
    int ok = ini_save(file, ini);
    if (!ok || stat(cache.path, &cache.st) != 0) {
        free(cache.path);
        ini_free(&cache.ini);
        cache.path = NULL;
        return 0;
    }
    cache.exists = 1;
    return ok;
}

/* Section name of a "[name]" line (new string), or NULL for other lines. */
static char *line_section(const char *line)
{
    char *c, *s, *r = NULL;
    while (*line == ' ' || *line == '\t')
        line++;
    if (*line != '[')
        return NULL;
    c = strdup(line);
    s = trim(c);
    if (*s == '[') {
        char *e = strchr(s + 1, ']');
        if (e)
            *e = 0;
        r = strdup(trim(s + 1));
    }
    free(c);
    return r;
}

/* Key and value of a "key=value" line (new strings; value NULL without '='); 0 for blank,
   comment and section lines. */
static int line_key(const char *line, char **key, char **value)
{
    char *c = strdup(line), *s = trim(c), *eq;
    if (!*s || *s == ';' || *s == '[') {
        free(c);
        return 0;
    }
    eq = strchr(s, '=');
    if (eq)
        *eq = 0;
    *key = strdup(trim(s));
    *value = eq ? strdup(trim(eq + 1)) : NULL;
    free(c);
    return 1;
}

/* Finds a section: index of its header line and end (index of the next header or n); -1 if missing. */
static int ini_find_section(Ini *ini, const char *section, int *end)
{
    int start = -1;
    for (int i = 0; i < ini->n; i++) {
        char *s = line_section(ini->lines[i]);
        if (s) {
            if (start >= 0) {
                free(s);
                *end = i;
                return start;
            }
            if (strcasecmp(s, section) == 0)
                start = i;
            free(s);
        }
    }
    *end = ini->n;
    return start;
}

/* Does the key of a "key=value" line equal key, ignoring case and the blanks around it? */
static int key_matches(const char *line, const char *key)
{
    size_t n = strlen(key);
    while (*line == ' ' || *line == '\t')
        line++;
    if (*line == ';' || *line == '[' || strncasecmp(line, key, n) != 0)
        return 0;
    for (line += n; *line == ' ' || *line == '\t'; line++)
        ;
    return *line == '=' || !*line;
}

static int ini_find_key(Ini *ini, int start, int end, const char *key, char **value)
{
    for (int i = start + 1; i < end; i++) {
        char *k, *v;
        if (key_matches(ini->lines[i], key) && line_key(ini->lines[i], &k, &v)) {
            free(k);
            if (value)
                *value = v;
            else
                free(v);
            return i;
        }
    }
    return -1;
}

/* Items for a list answer, each copied out followed by a zero. */
typedef struct { char **s; int n; } List;

static void list_add(List *l, char *s)
{
    l->s = realloc(l->s, (l->n + 1) * sizeof(char *));
    l->s[l->n++] = s;
}

/* Copies one string (is_list = 0) or a zero-separated list ended by a second zero into the
   caller's buffer of size units (UTF-16 units if wide, else bytes), with the Windows truncation
   rules: a string is cut to size - 1 units and the return is size - 1; a list that does not fit
   is cut and ended by two zeros and the return is size - 2. The return does not count the last zero. */
static int copy_out(List *l, int is_list, void *out, int size, int wide)
{
    Buf t = {0};
    wchar16 *w = NULL;
    size_t total, cap = size > 0 ? (size_t)size : 0, take;

    if (cap == 0 || !out)
        return 0;
    buf_add(&t, "", 0);
    for (int i = 0; i < l->n; i++)
        buf_add(&t, l->s[i], strlen(l->s[i]) + (is_list ? 1 : 0));
    if (is_list)
        buf_add(&t, "", 1);
    total = wide ? to_w(t.s, t.n, &w) : t.n;  /* a list counts its closing zero */
    if (!is_list)
        take = total < cap - 1 ? total : cap - 1;
    else if (total <= cap)
        take = total;
    else
        take = cap >= 2 ? cap - 2 : 0;
    if (wide)
        memcpy(out, w, take * sizeof(wchar16));
    else
        memcpy(out, t.s, take);
    free(w);
    free(t.s);
    if (!is_list || total <= cap) {
        /* an empty list is a single zero: the program's readers stop on a list that splits empty */
        if (!is_list)
            wide ? (((wchar16 *)out)[take] = 0) : (((char *)out)[take] = 0);
        return (int)(is_list ? take - 1 : take);
    }
    if (cap < 2) {
        wide ? (((wchar16 *)out)[0] = 0) : (((char *)out)[0] = 0);
        return 0;
    }
    if (wide) { ((wchar16 *)out)[cap - 2] = 0; ((wchar16 *)out)[cap - 1] = 0; }
    else { ((char *)out)[cap - 2] = 0; ((char *)out)[cap - 1] = 0; }
    return (int)cap - 2;
}

static void list_free(List *l)
{
    for (int i = 0; i < l->n; i++)
        free(l->s[i]);
    free(l->s);
}

static pthread_mutex_t ini_lock = PTHREAD_MUTEX_INITIALIZER;

static int get_string(const char *section, const char *key, const char *def, void *out, int size, const char *file, int wide)
{
    Ini *ini;
    List l = {0};
    int start = -1, end, r, is_list = !section || !key;

    pthread_mutex_lock(&ini_lock);
    ini = ini_get(file);
    if (!section) {
        for (int i = 0; i < ini->n; i++) {
            char *s = line_section(ini->lines[i]);
            if (s)
                list_add(&l, s);
        }
    } else if ((start = ini_find_section(ini, section, &end)) >= 0 && !key) {
        for (int i = start + 1; i < end; i++) {
            char *k, *v;
            if (line_key(ini->lines[i], &k, &v)) {
                list_add(&l, k);
                free(v);
            }
        }
    } else if (key) {
        char *v = NULL;
        if (start < 0 || ini_find_key(ini, start, end, key, &v) < 0) {
            /* the default loses its trailing blanks */
            char *d = strdup(def ? def : ""), *e = d + strlen(d);
            while (e > d && e[-1] == ' ')
                *--e = 0;
            v = d;
        } else if (!v)
            v = strdup("");
        else {
            size_t n = strlen(v);
            if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) {
                memmove(v, v + 1, n - 2);
                v[n - 2] = 0;
            }
        }
        list_add(&l, v);
    }
    r = copy_out(&l, is_list, out, size, wide);
    list_free(&l);
    pthread_mutex_unlock(&ini_lock);
    return r;
}

static int is_blank(const char *s)
{
    while (*s == ' ' || *s == '\t')
        s++;
    return !*s;
}

static int write_string(const char *section, const char *key, const char *value, const char *file)
{
    Ini *ini;
    int start, end, i, ok;
    char *line;

    if (!section)
        return !key && !value;  /* all NULL only flushes the cache */
    pthread_mutex_lock(&ini_lock);
    ini = ini_get(file);
    start = ini_find_section(ini, section, &end);
    if (!key) {
        if (start >= 0) {
            for (i = start; i < end; i++)
                free(ini->lines[i]);
            memmove(ini->lines + start, ini->lines + end, (ini->n - end) * sizeof(char *));
            ini->n -= end - start;
        }
    } else if (!value) {
        if (start >= 0 && (i = ini_find_key(ini, start, end, key, NULL)) >= 0) {
            free(ini->lines[i]);
            memmove(ini->lines + i, ini->lines + i + 1, (ini->n - i - 1) * sizeof(char *));
            ini->n--;
        }
    } else {
        line = malloc(strlen(key) + strlen(value) + 2);
        sprintf(line, "%s=%s", key, value);
        ini->lines = realloc(ini->lines, (ini->n + 2) * sizeof(char *));
        if (start < 0) {
            char *h = malloc(strlen(section) + 3);
            sprintf(h, "[%s]", section);
            ini->lines[ini->n++] = h;
            ini->lines[ini->n++] = line;
        } else if ((i = ini_find_key(ini, start, end, key, NULL)) >= 0) {
            free(ini->lines[i]);
            ini->lines[i] = line;
        } else {
            /* after the section's last non-blank line */
            for (i = end; i > start + 1 && is_blank(ini->lines[i - 1]); i--)
                ;
            memmove(ini->lines + i + 1, ini->lines + i, (ini->n - i) * sizeof(char *));
            ini->lines[i] = line;
            ini->n++;
        }
    }
    ok = ini_put(file, ini);
    pthread_mutex_unlock(&ini_lock);
    return ok;
}

/* A CharSet.Unicode string comes from Mono as the managed string's own characters, with its
   length just before them. One declaration (PropImage.cs) marks lpDefault [MarshalAs(LPTStr)],
   which Mono passes as a new UTF-8 copy instead; the missing length tells the two apart. */
static char *from_w_or_utf8(const wchar16 *w)
{
    int32_t n;
    if (!w)
        return NULL;
    n = ((const int32_t *)w)[-1];
    if (n >= 0 && n < (1 << 24) && w[n] == 0 && (n == 0 || w[n - 1] != 0))
        return from_w(w);
    return strdup((const char *)w);
}

int GetPrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *def, wchar16 *out, int size, const wchar16 *file)
{
    char *s = from_w(section), *k = from_w(key), *d = from_w_or_utf8(def), *f = from_w(file);
    int r = f ? get_string(s, k, d, out, size, f, 1) : 0;
    free(s); free(k); free(d); free(f);
    return r;
}

int WritePrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *value, const wchar16 *file)
{
    char *s = from_w(section), *k = from_w(key), *v = from_w(value), *f = from_w(file);
    int r = f ? write_string(s, k, v, f) : 0;
    free(s); free(k); free(v); free(f);
    return r;
}

/* key=value lines of a section, each ended by a zero, the list by a second zero. */
int GetPrivateProfileSectionA(const char *section, char *out, int size, const char *file)
{
    Ini *ini;
    List l = {0};
    int start, end, r;

    if (!section || !file)
        return 0;
    pthread_mutex_lock(&ini_lock);
    ini = ini_get(file);
    if ((start = ini_find_section(ini, section, &end)) >= 0)
        for (int i = start + 1; i < end; i++) {
            char *k, *v;
            if (line_key(ini->lines[i], &k, &v)) {
                char *e = malloc(strlen(k) + (v ? strlen(v) : 0) + 2);
                sprintf(e, v ? "%s=%s" : "%s", k, v);
                list_add(&l, e);
                free(k);
                free(v);
            }
        }
    r = copy_out(&l, 1, out, size, 0);
    list_free(&l);
    pthread_mutex_unlock(&ini_lock);
    return r;
}

/* ---------- console, keys, themes, timer ---------- */

int AllocConsole(void) { return 1; }
int AttachConsole(int process_id) { (void)process_id; return 1; }
int FreeConsole(void) { return 1; }
/* The X key symbols of a Windows virtual-key code that the program asks for; the count. */
static int vk_keysyms(int vk, KeySym *ks)
{
    if (vk >= 'A' && vk <= 'Z') { ks[0] = XK_a + (vk - 'A'); return 1; }
    if (vk >= '0' && vk <= '9') { ks[0] = XK_0 + (vk - '0'); return 1; }
    switch (vk) {
    case 0x0D: ks[0] = XK_Return; ks[1] = XK_KP_Enter; return 2;   /* VK_RETURN */
    case 0x10: ks[0] = XK_Shift_L; ks[1] = XK_Shift_R; return 2;    /* VK_SHIFT */
    case 0x11: ks[0] = XK_Control_L; ks[1] = XK_Control_R; return 2; /* VK_CONTROL */
    case 0x2E: ks[0] = XK_Delete; ks[1] = XK_KP_Delete; return 2;   /* VK_DELETE */
    }
    return 0;
}

/* Down sets the high bit, as Windows does (0xFF80); a key that is up, or no display, gives 0. */
uint16_t GetKeyState(int16_t key)
{
    static Display *d;
    static int tried;
    static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
    KeySym ks[2];
    char keys[32];
    int n = vk_keysyms(key, ks), down = 0;

    pthread_mutex_lock(&lock);
    if (!tried) {
        tried = 1;
        d = XOpenDisplay(NULL);
    }
    if (d && n) {
        XQueryKeymap(d, keys);
        for (int i = 0; i < n; i++) {
            KeyCode kc = XKeysymToKeycode(d, ks[i]);
            if (kc && (keys[kc >> 3] & (1 << (kc & 7))))
                down = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return down ? 0xFF80 : 0;
}
int SetWindowTheme(void *hwnd, const wchar16 *app, const wchar16 *ids) { (void)hwnd; (void)app; (void)ids; return 0; }
uint32_t timeBeginPeriod(uint32_t ms) { (void)ms; return 0; }
uint32_t timeEndPeriod(uint32_t ms) { (void)ms; return 0; }

/* ---------- GDI over libgdiplus ---------- */

static struct {
    int (*GetImageGraphicsContext)(void *image, void **graphics);
    int (*DeleteGraphics)(void *graphics);
    int (*DrawImageRectRectI)(void *graphics, void *image, int dx, int dy, int dw, int dh, int sx, int sy, int sw, int sh, int unit, void *attr, void *cb, void *data);
    int (*CreateFromHDC)(void *hdc, void **graphics);
    int (*SetCompositingMode)(void *graphics, int mode);
    int (*SetInterpolationMode)(void *graphics, int mode);
    int (*SetPixelOffsetMode)(void *graphics, int mode);
    int (*CreateBitmapFromScan0)(int w, int h, int stride, int format, void *scan0, void **bitmap);
    int (*DisposeImage)(void *image);
} gdip;

static int gdip_load(void)
{
    static int loaded = -1;
    void *h;
    if (loaded >= 0)
        return loaded;
    h = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_GLOBAL);
    if (!h)
        h = dlopen("libgdiplus.so", RTLD_NOW | RTLD_GLOBAL);
    if (!h)
        return loaded = 0;
#define SYM(n) if (!(*(void **)&gdip.n = dlsym(h, "Gdip" #n))) return loaded = 0
    SYM(GetImageGraphicsContext); SYM(DeleteGraphics); SYM(DrawImageRectRectI); SYM(CreateFromHDC);
    SYM(SetCompositingMode); SYM(SetInterpolationMode); SYM(SetPixelOffsetMode);
    SYM(CreateBitmapFromScan0); SYM(DisposeImage);
#undef SYM
    return loaded = 1;
}

/* A memory DC: the handle is the record's address; it remembers the selected bitmap. */
typedef struct MemDC { struct MemDC *next; void *bitmap; } MemDC;
static MemDC *dcs;
static char stock_bitmap;  /* the 1x1 bitmap a new memory DC starts with */
static pthread_mutex_t gdi_lock = PTHREAD_MUTEX_INITIALIZER;

static MemDC *find_dc(void *h)
{
    MemDC *d;
    for (d = dcs; d && (void *)d != h; d = d->next)
        ;
    return d;
}

void *CreateCompatibleDC(void *hdc)
{
    MemDC *d = malloc(sizeof *d);
    (void)hdc;
    pthread_mutex_lock(&gdi_lock);
    d->bitmap = &stock_bitmap;
    d->next = dcs;
    dcs = d;
    pthread_mutex_unlock(&gdi_lock);
    return d;
}

int DeleteDC(void *hdc)
{
    MemDC **p;
    pthread_mutex_lock(&gdi_lock);
    for (p = &dcs; *p && (void *)*p != hdc; p = &(*p)->next)
        ;
    MemDC *d = *p;
    if (d)
        *p = d->next;
    pthread_mutex_unlock(&gdi_lock);
    free(d);
    return d != NULL;
}

void *SelectObject(void *hdc, void *obj)
{
    void *old = NULL;
    pthread_mutex_lock(&gdi_lock);
    MemDC *d = find_dc(hdc);
    if (d && obj) {
        old = d->bitmap;
        d->bitmap = obj;
    }
    pthread_mutex_unlock(&gdi_lock);
    return old;
}

/* The objects the program deletes are bitmaps: GpBitmap* from GetHbitmap or CreateCompatibleBitmap. */
int DeleteObject(void *obj)
{
    if (obj == &stock_bitmap)
        return 1;
    return obj && gdip_load() && gdip.DisposeImage(obj) == 0;
}

/* The icons the program destroys come from Bitmap.GetHicon: a GpBitmap* under Mono. */
int DestroyIcon(void *icon)
{
    return icon && gdip_load() && gdip.DisposeImage(icon) == 0;
}

void *CreateCompatibleBitmap(void *hdc, int width, int height)
{
    void *bmp = NULL;
    (void)hdc;
    if (!gdip_load() || gdip.CreateBitmapFromScan0(width, height, 0, 0x00022009 /* PixelFormat32bppRGB */, NULL, &bmp) != 0)
        return NULL;
    return bmp;
}

/* Copies the bitmap selected into the memory DC src onto dst: a memory DC (its selected bitmap)
   or a Graphics handle from GetHdc, drawn 1:1 in device pixels without the Graphics' transform.
   The program only passes SRCCOPY. */
int BitBlt(void *dst, int x, int y, int w, int h, void *src, int sx, int sy, uint32_t rop)
{
    void *image, *target = NULL, *g;
    int ok;
    (void)rop;

    if (!gdip_load())
        return 0;
    pthread_mutex_lock(&gdi_lock);
    MemDC *s = find_dc(src), *d = find_dc(dst);
    image = s ? s->bitmap : NULL;
    if (d)
        target = d->bitmap;
    pthread_mutex_unlock(&gdi_lock);
    if (!image || image == &stock_bitmap || target == &stock_bitmap)
        return 0;

    /* GetHdc leaves the Graphics busy, so a new Graphics on the same surface does the drawing,
       in device pixels and without the first one's transform, as a GDI DC would. */
    if (d ? gdip.GetImageGraphicsContext(target, &g) != 0 : gdip.CreateFromHDC(dst, &g) != 0)
        return 0;
    gdip.SetCompositingMode(g, 1 /* SourceCopy */);
    gdip.SetInterpolationMode(g, 5 /* NearestNeighbor */);
    gdip.SetPixelOffsetMode(g, 4 /* Half */);
    ok = gdip.DrawImageRectRectI(g, image, x, y, w, h, sx, sy, w, h, 2 /* UnitPixel */, NULL, NULL, NULL) == 0;
    gdip.DeleteGraphics(g);
    return ok;
}

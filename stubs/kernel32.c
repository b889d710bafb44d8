/*
 * stubs/kernel32.c: stand-in for the INI file API of Windows' KERNEL32.DLL
 * (GetPrivateProfileString, WritePrivateProfileString), which Mono on Linux lacks.
 * melnolin.NativeMethods reaches it through the dllmap of DocPdf3.exe.config.
 * Text passes as UTF-8 bytes; a '\' in a path is taken as '/'.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* One line of an INI text: kind 0 other, 1 [section], 2 key=value; spans without spaces. */
typedef struct {
    int kind;
    const char *name, *name_end, *value, *value_end;
} LINE;

typedef struct {
    char *text;
    size_t length, capacity;
} BUFFER;

static void append(BUFFER *b, const char *s, size_t n)
{
    if (b->length + n + 1 > b->capacity) {
        b->capacity = (b->length + n + 1) * 2;
        b->text = realloc(b->text, b->capacity);
    }
    memcpy(b->text + b->length, s, n);
    b->length += n;
    b->text[b->length] = '\0';
}

static char *unix_path(const char *path)
{
    char *p = strdup(path), *c;
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

/* The whole file, NUL-ended, or NULL when it can't be read. */
static char *read_file(const char *path)
{
    char *name = unix_path(path);
    FILE *f = fopen(name, "rb");
    BUFFER b = { NULL, 0, 0 };
    char chunk[4096];
    size_t n;
    free(name);
    if (!f) return NULL;
    append(&b, "", 0);
    while ((n = fread(chunk, 1, sizeof chunk, f)) > 0)
        append(&b, chunk, n);
    fclose(f);
    return b.text;
}

static void trim(const char **begin, const char **end)
{
    while (*begin < *end && isspace((unsigned char)**begin)) (*begin)++;
    while (*end > *begin && isspace((unsigned char)(*end)[-1])) (*end)--;
}

static int same(const char *begin, const char *end, const char *s)
{
    size_t n = (size_t)(end - begin);
    return strlen(s) == n && strncasecmp(begin, s, n) == 0;
}

/* Reads the line at p into l; returns the start of the next line. */
static const char *parse_line(const char *p, LINE *l)
{
    const char *end = p + strcspn(p, "\r\n"), *next = end, *eq;
    if (*next == '\r') next++;
    if (*next == '\n') next++;
    l->kind = 0;
    trim(&p, &end);
    if (p < end && *p == '[' && end[-1] == ']') {
        l->kind = 1;
        l->name = p + 1;
        l->name_end = end - 1;
    } else if (p < end && *p != ';' && (eq = memchr(p, '=', (size_t)(end - p))) != NULL) {
        l->kind = 2;
        l->name = p;
        l->name_end = eq;
        l->value = eq + 1;
        l->value_end = end;
        trim(&l->value, &l->value_end);
    }
    if (l->kind) trim(&l->name, &l->name_end);
    return next;
}

static const char *skip_bom(const char *text)
{
    return strncmp(text, "\xEF\xBB\xBF", 3) == 0 ? text + 3 : text;
}

int GetPrivateProfileString(const char *appName, const char *keyName, const char *defValue,
                            char *result, int size, const char *fileName)
{
    char *text = read_file(fileName);
    const char *p;
    BUFFER found = { NULL, 0, 0 };
    int listing = appName == NULL || keyName == NULL, inSection = 0, copied;
    LINE l;

    append(&found, "", 0);
    if (!listing && defValue != NULL) append(&found, defValue, strlen(defValue));
    for (p = text ? skip_bom(text) : ""; *p; ) {
        p = parse_line(p, &l);
        if (l.kind == 1) {
            inSection = appName != NULL && same(l.name, l.name_end, appName);
            if (appName == NULL) {
                append(&found, l.name, (size_t)(l.name_end - l.name));
                append(&found, "", 1);
            }
        } else if (l.kind == 2 && inSection) {
            if (listing) {
                append(&found, l.name, (size_t)(l.name_end - l.name));
                append(&found, "", 1);
            } else if (same(l.name, l.name_end, keyName)) {
                found.length = 0;
                append(&found, l.value, (size_t)(l.value_end - l.value));
                break;
            }
        }
    }
    free(text);

    if (size <= 0) {
        copied = 0;
    } else if (listing) {
        /* Each name ends in a NUL and the list in one more; a list too long is cut to size - 2. */
        copied = found.length < (size_t)size ? (int)found.length : (size >= 2 ? size - 2 : 0);
        memcpy(result, found.text, (size_t)copied);
        result[copied] = '\0';
        if (copied + 1 < size) result[copied + 1] = '\0';
    } else {
        copied = found.length < (size_t)size ? (int)found.length : size - 1;
        memcpy(result, found.text, (size_t)copied);
        result[copied] = '\0';
    }
    free(found.text);
    return copied;
}

/* Appends the three parts and a line end, as a line of their own: "key=value", "[section]". */
static void append_line(BUFFER *b, const char *name, const char *separator, const char *value)
{
    if (b->length > 0 && b->text[b->length - 1] != '\n') append(b, "\n", 1);
    append(b, name, strlen(name));
    append(b, separator, strlen(separator));
    append(b, value, strlen(value));
    append(b, "\n", 1);
}

int WritePrivateProfileString(const char *appName, const char *keyName, const char *value,
                              const char *fileName)
{
    char *text = read_file(fileName), *name;
    const char *p, *line;
    BUFFER out = { NULL, 0, 0 };
    int inSection = 0, done = keyName == NULL || value == NULL, written = 0;
    FILE *f;
    LINE l;

    if (appName == NULL) {
        free(text);
        return 0;
    }
    append(&out, "", 0);
    p = text ? text : "";
    append(&out, p, (size_t)(skip_bom(p) - p));
    for (p = skip_bom(p); *p; ) {
        line = p;
        p = parse_line(p, &l);
        if (l.kind == 1) {
            /* A key not yet in its section goes at the section's end. */
            if (inSection && !done) {
                append_line(&out, keyName, "=", value);
                done = 1;
            }
            inSection = same(l.name, l.name_end, appName);
        }
        if (inSection && (keyName == NULL || (l.kind == 2 && same(l.name, l.name_end, keyName)))) {
            /* The section, or the key, is deleted; a new value takes the key's line. */
            if (keyName != NULL && !done) {
                append_line(&out, keyName, "=", value);
                done = 1;
            }
            continue;
        }
        append(&out, line, (size_t)(p - line));
    }
    if (!done) {
        if (!inSection) append_line(&out, "[", appName, "]");
        append_line(&out, keyName, "=", value);
    }
    free(text);

    name = unix_path(fileName);
    f = fopen(name, "wb");
    free(name);
    if (f != NULL) {
        written = fwrite(out.text, 1, out.length, f) == out.length;
        written = fclose(f) == 0 && written;
    }
    free(out.text);
    return written;
}

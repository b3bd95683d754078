/* Stand-in for the handheld device's rapi.dll (remote file and registry access over ActiveSync):
 * only the functions that the programs call. The handheld program runs on this machine too, so
 * the device's files are this machine's files (backslashes read as slashes), and the device's
 * HKEY_CURRENT_USER is the registry that Mono writes for the handheld program run with
 * HOME=$CE_DEVICE_HOME: $CE_DEVICE_HOME/.mono/registry/CurrentUser/<key, lower case>/values.xml.
 * Strings are read back as UTF-16 with their terminator (REG_SZ). */
#include <ctype.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define GENERIC_WRITE 0x40000000u
#define CREATE_NEW 1
#define CREATE_ALWAYS 2
#define OPEN_EXISTING 3
#define INVALID_HANDLE_VALUE (-1)
#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_MORE_DATA 234
#define REG_SZ 1
#define HKEY_CURRENT_USER 0x80000001u
#define MAX_KEYS 64

extern void *CeGetDeviceId(void);

static char *key_paths[MAX_KEYS];

/* UTF-16 text from the caller, as UTF-8, with backslashes turned into slashes when asked. */
static char *from_utf16(const uint16_t *text, int slashes)
{
    size_t n = 0, i = 0, o = 0;
    while (text[n]) n++;
    char *out = malloc(n * 3 + 1);
    for (; i < n; i++) {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) {
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        }
        if (slashes && c == '\\') c = '/';
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = 0xC0 | (c >> 6); out[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[o++] = 0xE0 | (c >> 12); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
        else { out[o++] = 0xF0 | (c >> 18); out[o++] = 0x80 | ((c >> 12) & 0x3F); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
    }
    out[o] = '\0';
    return out;
}

int CeRapiInit(void) { return CeGetDeviceId() ? 0 : -1; }
int CeRapiUninit(void) { return 0; }

int CeCreateFile(const uint16_t *name, uint32_t access, int share, int security, int disposition, int flags, int templ)
{
    char *path = from_utf16(name, 1);
    int mode = (access & GENERIC_WRITE) ? O_RDWR : O_RDONLY;
    if (disposition == CREATE_ALWAYS) mode |= O_CREAT | O_TRUNC;
    else if (disposition == CREATE_NEW) mode |= O_CREAT | O_EXCL;
    int fd = CeGetDeviceId() ? open(path, mode, 0644) : -1;
    free(path);
    return fd < 0 ? INVALID_HANDLE_VALUE : fd + 1;
}

int CeReadFile(int handle, uint8_t *buffer, int count, int *read_count, int overlapped)
{
    ssize_t n = read(handle - 1, buffer, count);
    *read_count = n < 0 ? 0 : (int)n;
    return n >= 0;
}

int CeWriteFile(int handle, const uint8_t *buffer, int count, int *written, int overlapped)
{
    ssize_t n = write(handle - 1, buffer, count);
    *written = n < 0 ? 0 : (int)n;
    return n == count;
}

int CeGetFileSize(int handle, int size_high)
{
    struct stat st;
    return fstat(handle - 1, &st) == 0 ? (int)st.st_size : -1;
}

int CeCloseHandle(int handle)
{
    return close(handle - 1) == 0;
}

int CeRegOpenKeyEx(uint32_t hkey, const uint16_t *subkey, int options, int sam, uint32_t *result)
{
    const char *home = getenv("CE_DEVICE_HOME");
    if (hkey != HKEY_CURRENT_USER || home == NULL || !CeGetDeviceId()) return ERROR_FILE_NOT_FOUND;
    char *key = from_utf16(subkey, 1);
    for (char *p = key; *p; p++) *p = tolower((unsigned char)*p);
    size_t len = strlen(home) + strlen(key) + 64;
    char *path = malloc(len);
    snprintf(path, len, "%s/.mono/registry/CurrentUser/%s/values.xml", home, key);
    free(key);
    struct stat st;
    if (stat(path, &st) != 0) { free(path); return ERROR_FILE_NOT_FOUND; }
    for (uint32_t i = 1; i < MAX_KEYS; i++) {
        if (key_paths[i] == NULL) { key_paths[i] = path; *result = i; return ERROR_SUCCESS; }
    }
    free(path);
    return ERROR_INVALID_HANDLE;
}

int CeRegCloseKey(uint32_t hkey)
{
    if (hkey == 0 || hkey >= MAX_KEYS || key_paths[hkey] == NULL) return ERROR_INVALID_HANDLE;
    free(key_paths[hkey]);
    key_paths[hkey] = NULL;
    return ERROR_SUCCESS;
}

/* The text of <value name="NAME" type="string">TEXT</value> in Mono's values.xml, unescaped. */
static char *find_value(const char *xml, const char *name)
{
    size_t len = strlen(name) + 16;
    char *attr = malloc(len);
    snprintf(attr, len, "name=\"%s\"", name);
    const char *p = strstr(xml, attr);
    free(attr);
    const char *start = p ? strchr(p, '>') : NULL;
    const char *type = p ? strstr(p, "type=\"string\"") : NULL;
    const char *end = start ? strstr(start, "</value>") : NULL;
    if (end == NULL || type == NULL || type > start) return NULL;
    start++;
    char *out = malloc(end - start + 1), *o = out;
    static const char *ents[][2] = {{"&amp;", "&"}, {"&lt;", "<"}, {"&gt;", ">"}, {"&quot;", "\""}, {"&apos;", "'"}};
    while (start < end) {
        int done = 0;
        for (int i = 0; i < 5 && !done; i++) {
            size_t el = strlen(ents[i][0]);
            if (strncmp(start, ents[i][0], el) == 0) { *o++ = ents[i][1][0]; start += el; done = 1; }
        }
        if (!done) *o++ = *start++;
    }
    *o = '\0';
    return out;
}

int CeRegQueryValueEx(uint32_t hkey, const uint16_t *value_name, void *reserved, int *type, uint8_t *data, int *size)
{
    if (hkey == 0 || hkey >= MAX_KEYS || key_paths[hkey] == NULL) return ERROR_INVALID_HANDLE;
    FILE *f = fopen(key_paths[hkey], "rb");
    if (f == NULL) return ERROR_FILE_NOT_FOUND;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *xml = malloc(n + 1);
    xml[fread(xml, 1, n, f)] = '\0';
    fclose(f);
    char *name = from_utf16(value_name, 0);
    char *text = find_value(xml, name);
    free(name);
    free(xml);
    if (text == NULL) return ERROR_FILE_NOT_FOUND;
    /* UTF-8 to UTF-16LE, terminator included. */
    int o = 0, need = 0;
    uint16_t *wide = malloc((strlen(text) + 1) * 4);
    for (const unsigned char *s = (const unsigned char *)text; *s;) {
        uint32_t c = *s++;
        if (c >= 0xF0) { c = ((c & 0x07) << 18) | ((s[0] & 0x3F) << 12) | ((s[1] & 0x3F) << 6) | (s[2] & 0x3F); s += 3; }
        else if (c >= 0xE0) { c = ((c & 0x0F) << 12) | ((s[0] & 0x3F) << 6) | (s[1] & 0x3F); s += 2; }
        else if (c >= 0xC0) { c = ((c & 0x1F) << 6) | (s[0] & 0x3F); s += 1; }
        if (c >= 0x10000) { c -= 0x10000; wide[o++] = 0xD800 + (c >> 10); wide[o++] = 0xDC00 + (c & 0x3FF); }
        else wide[o++] = (uint16_t)c;
    }
    wide[o++] = 0;
    free(text);
    need = o * 2;
    *type = REG_SZ;
    int result = ERROR_SUCCESS;
    if (data == NULL || *size < need) result = ERROR_MORE_DATA;
    else memcpy(data, wide, need);
    *size = need;
    free(wide);
    return result;
}

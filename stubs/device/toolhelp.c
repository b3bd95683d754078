/* Stand-in for the handheld device's process API (toolhelp.dll): the process list, read from
 * /proc. A process run by Mono is named by the .exe it runs, as the device names its programs;
 * Mono itself reports every other Mono process as mono-sgen. */
#include <ctype.h>
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_PATH 260

typedef struct {
    uint32_t dwSize, cntUsage, th32ProcessID, th32DefaultHeapID, th32ModuleID, cntThreads, th32ParentProcessID;
    int32_t pcPriClassBase;
    uint32_t dwFlags;
    uint16_t szExeFile[MAX_PATH];
    uint32_t th32MemoryBase, th32AccessKey;
} PROCESSENTRY32;

typedef struct {
    int count, next;
    uint32_t *pids;
} Snapshot;

void *CreateToolhelp32Snapshot(uint32_t flags, uint32_t pid)
{
    DIR *dir = opendir("/proc");
    if (dir == NULL) return (void *)(intptr_t)-1;
    Snapshot *snap = calloc(1, sizeof(Snapshot));
    int capacity = 256;
    snap->pids = malloc(capacity * sizeof(uint32_t));
    struct dirent *e;
    while ((e = readdir(dir)) != NULL) {
        if (!isdigit((unsigned char)e->d_name[0])) continue;
        if (snap->count == capacity) snap->pids = realloc(snap->pids, (capacity *= 2) * sizeof(uint32_t));
        snap->pids[snap->count++] = (uint32_t)atoi(e->d_name);
    }
    closedir(dir);
    return snap;
}

/* The program's name: the first .exe argument of a Mono process, else the base name of argv[0]. */
static int fill_entry(uint32_t pid, PROCESSENTRY32 *entry)
{
    char path[64], args[4096];
    snprintf(path, sizeof path, "/proc/%u/cmdline", pid);
    FILE *f = fopen(path, "rb");
    if (f == NULL) return 0;
    size_t n = fread(args, 1, sizeof args - 1, f);
    fclose(f);
    if (n == 0) return 0;
    args[n] = '\0';
    const char *name = args, *base = strrchr(args, '/') ? strrchr(args, '/') + 1 : args;
    for (const char *a = args; strncmp(base, "mono", 4) == 0 && a < args + n; a += strlen(a) + 1) {
        size_t len = strlen(a);
        if (len > 4 && strcmp(a + len - 4, ".exe") == 0) { name = a; break; }
    }
    const char *slash = strrchr(name, '/');
    if (slash) name = slash + 1;
    memset(entry->szExeFile, 0, sizeof entry->szExeFile);
    for (int i = 0; i < MAX_PATH - 1 && name[i]; i++) entry->szExeFile[i] = (unsigned char)name[i];
    entry->th32ProcessID = pid;
    return 1;
}

int Process32Next(void *handle, PROCESSENTRY32 *entry)
{
    Snapshot *snap = handle;
    while (snap->next < snap->count) {
        if (fill_entry(snap->pids[snap->next++], entry)) return 1;
    }
    return 0;
}

int Process32First(void *handle, PROCESSENTRY32 *entry)
{
    ((Snapshot *)handle)->next = 0;
    return Process32Next(handle, entry);
}

int CloseToolhelp32Snapshot(void *handle)
{
    Snapshot *snap = handle;
    free(snap->pids);
    free(snap);
    return 1;
}

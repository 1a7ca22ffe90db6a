/*
 * Stand-in for user32.dll: the three calls IPCMessaging makes (FindWindowA,
 * GetWindowThreadProcessId and SendMessage with WM_COPYDATA). A "window" is a file named
 * after its title in the folder given by USER32_WINDOW_DIR (default: TMPDIR, else /tmp).
 * Each WM_COPYDATA message sent to it is appended as one line: the message type (dwData),
 * the byte count, then the bytes in hex.
 * Build: gcc -shared -fPIC -o libuser32.so user32.c
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define WM_COPYDATA 0x004A
#define MAX_WINDOWS 64

typedef struct
{
    uint32_t dwData;
    int32_t cbData;
    const unsigned char *lpData;
} COPYDATASTRUCT;

static char *titles[MAX_WINDOWS];
static int window_count;

static void window_path(const char *title, char *path, size_t size)
{
    const char *dir = getenv("USER32_WINDOW_DIR");
    if (dir == NULL || *dir == '\0')
        dir = getenv("TMPDIR");
    if (dir == NULL || *dir == '\0')
        dir = "/tmp";
    snprintf(path, size, "%s/%s", dir, title);
}

/* The path of an open window's file, or NULL when the handle names no window. */
static const char *window_file(void *hwnd, char *path, size_t size)
{
    intptr_t index = (intptr_t)hwnd - 1;
    if (index < 0 || index >= window_count)
        return NULL;
    window_path(titles[index], path, size);
    return access(path, F_OK) == 0 ? path : NULL;
}

void *FindWindowA(const char *class_name, const char *title)
{
    char path[4096];
    int i;
    (void)class_name;
    if (title == NULL)
        return NULL;
    window_path(title, path, sizeof path);
    if (access(path, F_OK) != 0)
        return NULL;
    for (i = 0; i < window_count; i++)
        if (strcmp(titles[i], title) == 0)
            return (void *)(intptr_t)(i + 1);
    if (window_count == MAX_WINDOWS)
        return NULL;
    titles[window_count] = strdup(title);
    return (void *)(intptr_t)++window_count;
}

uint32_t GetWindowThreadProcessId(void *hwnd, uint32_t *process_id)
{
    char path[4096];
    if (window_file(hwnd, path, sizeof path) == NULL)
        return 0;
    if (process_id != NULL)
        *process_id = (uint32_t)getpid();
    return 1;
}

int SendMessage(void *hwnd, uint32_t msg, void *wparam, void *lparam)
{
    char path[4096];
    const COPYDATASTRUCT *cds = lparam;
    FILE *file;
    int i;
    (void)wparam;
    if (msg != WM_COPYDATA || cds == NULL || window_file(hwnd, path, sizeof path) == NULL)
        return 0;
    file = fopen(path, "a");
    if (file == NULL)
        return 0;
    fprintf(file, "%u %d", cds->dwData, cds->cbData);
    for (i = 0; i < cds->cbData; i++)
        fprintf(file, " %02x", cds->lpData[i]);
    fputc('\n', file);
    fclose(file);
    return 1;
}

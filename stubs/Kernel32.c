/*
 * Stand-in for Windows' Kernel32.dll, which cannot be had on this machine.
 * Only the functions that FileUtilities calls: CopyFileEx and DeleteFile.
 * Strings arrive as UTF-16 (LPTStr); BOOL answers are 4 bytes, 0 on failure with
 * errno set, which .NET hands on as the last P/Invoke error.
 * Built from source by the library's build into libKernel32.dll.so.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <sys/stat.h>
#include <unistd.h>

#define COPY_FILE_FAIL_IF_EXISTS 1
#define PROGRESS_CONTINUE 0
#define PROGRESS_CANCEL 1
#define PROGRESS_STOP 2
#define PROGRESS_QUIET 3
#define CALLBACK_CHUNK_FINISHED 0
#define COPY_CHUNK_SIZE 65536

typedef int32_t (*LPPROGRESS_ROUTINE)(int64_t TotalFileSize, int64_t TotalBytesTransferred,
                                      int64_t StreamSize, int64_t StreamBytesTransferred,
                                      int32_t dwStreamNumber, int32_t dwCallbackReason,
                                      void *hSourceFile, void *hDestinationFile, void *lpData);

/* UTF-16 to a new UTF-8 string (free it), NULL with errno set on failure */
static char *Utf16ToUtf8(const uint16_t *wstr)
{
    size_t len = 0, i, j = 0;
    char *str;

    if (wstr == NULL)
    {
        errno = EINVAL;
        return NULL;
    }
    while (wstr[len] != 0)
        len++;
    str = malloc(len * 3 + 1);
    if (str == NULL)
        return NULL;
    for (i = 0; i < len; i++)
    {
        uint32_t c = wstr[i];
        if (c >= 0xD800 && c < 0xDC00 && wstr[i + 1] >= 0xDC00 && wstr[i + 1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (wstr[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80)
            str[j++] = (char)c;
        else if (c < 0x800)
        {
            str[j++] = (char)(0xC0 | (c >> 6));
            str[j++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            str[j++] = (char)(0xE0 | (c >> 12));
            str[j++] = (char)(0x80 | ((c >> 6) & 0x3F));
            str[j++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            str[j++] = (char)(0xF0 | (c >> 18));
            str[j++] = (char)(0x80 | ((c >> 12) & 0x3F));
            str[j++] = (char)(0x80 | ((c >> 6) & 0x3F));
            str[j++] = (char)(0x80 | (c & 0x3F));
        }
    }
    str[j] = 0;
    return str;
}

/* Copies lpExistingFileName to lpNewFileName in chunks, reporting each to lpProgressRoutine */
int32_t CopyFileEx(const uint16_t *lpExistingFileName, const uint16_t *lpNewFileName,
                   LPPROGRESS_ROUTINE lpProgressRoutine, void *lpData, int32_t *pbCancel,
                   int32_t dwCopyFlags)
{
    char buf[COPY_CHUNK_SIZE];
    char *src = Utf16ToUtf8(lpExistingFileName);
    char *dest = Utf16ToUtf8(lpNewFileName);
    int in = -1, out = -1, quiet = 0, removeDest = 0, err = 0;
    int64_t total, transferred = 0;
    struct stat st;

    if (src == NULL || dest == NULL)
    {
        err = errno;
        goto done;
    }
    in = open(src, O_RDONLY);
    if (in < 0 || fstat(in, &st) != 0)
    {
        err = errno;
        goto done;
    }
    total = st.st_size;
    out = open(dest, O_WRONLY | O_CREAT | O_TRUNC | ((dwCopyFlags & COPY_FILE_FAIL_IF_EXISTS) ? O_EXCL : 0), 0666);
    if (out < 0)
    {
        err = errno;
        goto done;
    }
    for (;;)
    {
        ssize_t n = read(in, buf, sizeof buf), written = 0;
        if (n < 0)
        {
            err = errno;
            break;
        }
        if (n == 0)
            break;
        while (written < n)
        {
            ssize_t w = write(out, buf + written, (size_t)(n - written));
            if (w < 0)
            {
                err = errno;
                goto done;
            }
            written += w;
        }
        transferred += n;
        if (lpProgressRoutine != NULL && !quiet)
        {
            int32_t answer = lpProgressRoutine(total, transferred, total, transferred, 1,
                                               CALLBACK_CHUNK_FINISHED, NULL, NULL, lpData);
            if (answer == PROGRESS_CANCEL || answer == PROGRESS_STOP)
            {
                removeDest = (answer == PROGRESS_CANCEL);
                err = ECANCELED;
                break;
            }
            if (answer == PROGRESS_QUIET)
                quiet = 1;
        }
        if (pbCancel != NULL && *pbCancel)
        {
            removeDest = 1;
            err = ECANCELED;
            break;
        }
    }

done:
    if (in >= 0)
        close(in);
    if (out >= 0)
        close(out);
    if (removeDest)
        unlink(dest);
    free(src);
    free(dest);
    errno = err;
    return err == 0;
}

/* Removes the file lpFileName */
int32_t DeleteFile(const uint16_t *lpFileName)
{
    char *path = Utf16ToUtf8(lpFileName);
    int ok = path != NULL && unlink(path) == 0;
    int err = errno;

    free(path);
    errno = err;
    return ok;
}

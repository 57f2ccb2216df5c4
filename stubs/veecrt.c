/* Stand-in for the parts of the Microsoft C runtime (msvcrt.dll) that glibc lacks. The program's
 * config maps msvcrt.dll to glibc and these names to this library. */
#include <errno.h>
#include <string.h>
#include <strings.h>

int *_errno(void)
{
    return &errno;
}

/* The C runtime's descriptors are the file layer's own here, so a descriptor is its handle. */
long _get_osfhandle(int fd)
{
    return fd;
}

int _stricmp(const char *string1, const char *string2)
{
    return strcasecmp(string1, string2);
}

int strcpy_s(char *dest, size_t size, const char *src)
{
    size_t length;
    if (dest == NULL || size == 0)
        return EINVAL;
    if (src == NULL) {
        dest[0] = 0;
        return EINVAL;
    }
    length = strlen(src);
    if (length >= size) {
        dest[0] = 0;
        return ERANGE;
    }
    memcpy(dest, src, length + 1);
    return 0;
}

/* Copies at most count characters and always ends dest with a NUL. */
int strncpy_s(char *dest, size_t size, const char *src, size_t count)
{
    size_t length;
    if (dest == NULL || size == 0)
        return EINVAL;
    if (src == NULL) {
        dest[0] = 0;
        return EINVAL;
    }
    length = strnlen(src, count);
    if (length >= size) {
        dest[0] = 0;
        return ERANGE;
    }
    memcpy(dest, src, length);
    dest[length] = 0;
    return 0;
}

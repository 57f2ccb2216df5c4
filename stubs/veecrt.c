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

/* Copies all of src: strncpy_s with no bound on the count. */
int strcpy_s(char *dest, size_t size, const char *src)
{
    return strncpy_s(dest, size, src, (size_t)-1);
}

/* The GDI+ library served here cannot turn a font handle back into a font: its own
 * GdipCreateFontFromHfontA always fails. The Mono config the build writes maps that one function
 * of System.Drawing's to this one, which makes the font from the handle's family, size, style and
 * unit, and fills the LOGFONTA the caller passes, through the public GDI+ calls. */
typedef int GpStatus;
GpStatus GdipGetFamily(void *font, void **family);
GpStatus GdipGetFontSize(void *font, float *size);
GpStatus GdipGetFontStyle(void *font, int *style);
GpStatus GdipGetFontUnit(void *font, int *unit);
GpStatus GdipCreateFont(void *family, float size, int style, int unit, void **font);
GpStatus GdipDeleteFontFamily(void *family);
GpStatus GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
GpStatus GdipGetImageGraphicsContext(void *image, void **graphics);
GpStatus GdipDeleteGraphics(void *graphics);
GpStatus GdipDisposeImage(void *image);
GpStatus GdipGetLogFontA(void *font, void *graphics, void *logfont);

#define PixelFormat32bppARGB 0x26200A

GpStatus GdipCreateFontFromHfontA(void *hfont, void **font, void *logfont)
{
    void *family = NULL, *bitmap = NULL, *graphics = NULL;
    float size;
    int style, unit;
    GpStatus status = GdipGetFamily(hfont, &family);
    if (status == 0)
        status = GdipGetFontSize(hfont, &size);
    if (status == 0)
        status = GdipGetFontStyle(hfont, &style);
    if (status == 0)
        status = GdipGetFontUnit(hfont, &unit);
    if (status == 0)
        status = GdipCreateFont(family, size, style, unit, font);
    if (family != NULL)
        GdipDeleteFontFamily(family);
    /* The LOGFONT is read through a graphics, which a 1x1 bitmap gives. */
    if (status == 0)
        status = GdipCreateBitmapFromScan0(1, 1, 0, PixelFormat32bppARGB, NULL, &bitmap);
    if (status == 0)
        status = GdipGetImageGraphicsContext(bitmap, &graphics);
    if (status == 0)
        status = GdipGetLogFontA(*font, graphics, logfont);
    if (graphics != NULL)
        GdipDeleteGraphics(graphics);
    if (bitmap != NULL)
        GdipDisposeImage(bitmap);
    return status;
}

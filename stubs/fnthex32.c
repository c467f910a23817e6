/* Stand-in for fnthex32.dll (GETFONTHEX), the Windows font renderer that BarcodePrinter.printLabel
   calls. It draws no glyphs: it writes the ZPL graphic-download command ~DG for a blank bitmap of
   the size the real renderer would give, height rows of height pixels per character of text. */
#include <stdio.h>
#include <string.h>

short GETFONTHEX(const char *text, const char *fontName, const char *imageName, short orientation,
                 short height, short width, short bold, short italic, char *out)
{
    int chars = 0;
    for (const char *p = text; *p; p++)
        if ((*p & 0xC0) != 0x80) /* count UTF-8 characters, not bytes */
            chars++;
    int bytesPerRow = (height * chars + 7) / 8;
    int total = bytesPerRow * height;
    int n = sprintf(out, "~DG%s,%d,%d,", imageName, total, bytesPerRow);
    memset(out + n, '0', 2 * total);
    out[n + 2 * total] = '\0';
    return (short)(n + 2 * total);
}

/* Stand-in for TestPrint.dll (PrintBarcode), the Windows printer driver call that BarcodePrinter
   uses. Instead of a printer it appends the raw command text to <printerName>.prn in the current
   directory, as the printer would receive it. */
#include <stdio.h>

short PrintBarcode(const char *printerName, const char *data)
{
    char path[1024];
    snprintf(path, sizeof path, "%s.prn", printerName);
    FILE *f = fopen(path, "ab");
    if (f == NULL)
        return 0;
    fputs(data, f);
    fclose(f);
    return 1;
}

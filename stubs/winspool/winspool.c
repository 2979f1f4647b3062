/* Stand-in for winspool.drv, the Windows print spooler, and the printer behind it.
 * Only the functions PrintLabel calls. Printers are the subfolders of the folder that the
 * environment variable STUB_PRINTERS names: ReadPrinter answers the bytes of the printer's
 * `status` file, each raw job is appended to its `jobs` file, and a job that begins with
 * STATUS makes the rest of that job the new `status`. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef struct {
    char dir[4096];
    unsigned char *job;
    size_t len;
} Printer;

static FILE *open_file(Printer *p, const char *name, const char *mode)
{
    char path[4200];
    snprintf(path, sizeof path, "%s/%s", p->dir, name);
    return fopen(path, mode);
}

int OpenPrinterA(const char *name, Printer **handle, void *defaults)
{
    const char *root = getenv("STUB_PRINTERS");
    struct stat st;
    Printer *p;
    (void)defaults;
    *handle = NULL;
    if (!root || !name)
        return 0;
    p = calloc(1, sizeof *p);
    snprintf(p->dir, sizeof p->dir, "%s/%s", root, name);
    if (stat(p->dir, &st) != 0 || !S_ISDIR(st.st_mode)) {
        free(p);
        return 0;
    }
    *handle = p;
    return 1;
}

int ClosePrinter(Printer *p)
{
    free(p->job);
    free(p);
    return 1;
}

int StartDocPrinterA(Printer *p, int level, void *docInfo)
{
    (void)level; (void)docInfo;
    p->len = 0;
    return 1;
}

int StartPagePrinter(Printer *p) { (void)p; return 1; }
int EndPagePrinter(Printer *p) { (void)p; return 1; }

int WritePrinter(Printer *p, const void *buf, int count, int *written)
{
    unsigned char *grown = realloc(p->job, p->len + count);
    if (!grown)
        return 0;
    p->job = grown;
    memcpy(p->job + p->len, buf, count);
    p->len += count;
    *written = count;
    return 1;
}

int EndDocPrinter(Printer *p)
{
    FILE *f = open_file(p, "jobs", "ab");
    if (!f)
        return 0;
    fwrite(p->job, 1, p->len, f);
    fclose(f);
    if (p->len >= 6 && memcmp(p->job, "STATUS", 6) == 0) {
        f = open_file(p, "status", "wb");
        if (!f)
            return 0;
        fwrite(p->job + 6, 1, p->len - 6, f);
        fclose(f);
    }
    p->len = 0;
    return 1;
}

int ReadPrinter(Printer *p, void *buf, int count, unsigned int *read)
{
    FILE *f = open_file(p, "status", "rb");
    *read = 0;
    if (!f)
        return 0;
    *read = (unsigned int)fread(buf, 1, count, f);
    fclose(f);
    return 1;
}

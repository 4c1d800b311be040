/*
 * Stand-in for GTXproApi.dll, the garment printer's native library, which can't be had here.
 * It exports only the functions that Command calls (GTXpro<Name>, with the signatures in GTApi)
 * and does their work on files: print data in its own format, and printers as folders under the
 * folder that GTXPRO_PRINTERS names (settings.txt, log.txt, jobs/). It is built into a file named
 * GTXproApi.dll beside GTXproCMD.exe, where Mono's DllImport finds it.
 * Returns 0 on success; -1 no such printer, -2 a file can't be read or written, -3 not print data.
 *
 * Print data: "GTXP", the GTOPTION record, int32 layer count; each layer: int32 kind (0 colour,
 * 1 white), top, wait, width, height, then height rows of width * 3 bytes.
 */
#include <dirent.h>
#include <png.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#pragma pack(push, 1)
typedef struct {
    char szFileName[260];
    char szJobName[128];
    uint8_t byPlatenSize, byInk, byWInkVer, byHighlight, byChoke, byDoublePrint, byTransLayer;
    char szTransFile[260];
    int32_t bPause, bDivide, bMultiple, bUniPrint;
    uint32_t uiReserved1, uiReserved2;
} GTOPTION;

typedef struct {
    char szJobName[128];
    char szDateTime[20];
    uint8_t byPrintMethod;
    char szPlatenSize[8];
    uint8_t byInk, byWInkVer;
    int32_t bEcoMode;
    uint8_t byQuality, byResolution, byHighlight, byMask, byInkVolume, byDoublePrint;
    int32_t uiTime, uiWhiteness, bFastMode, bDivide;
    uint8_t byDivideSpan;
    int32_t bPause;
    uint8_t byPauseSpan;
    int32_t bMaterialBlack, bMultiple, bTransColor, colorTrans;
    uint8_t byTolerance, byMinWhite, byChoke, bySaturation, byBrightness, byContrast;
    int32_t iCyanBalance, iMagentaBalance, iYellowBalance, iBlackBalance, bUniPrint;
    int32_t uiInkColor, uiInkWhite, uiCopies;
} GTDATA;
#pragma pack(pop)

typedef struct { int32_t cx, cy; } SIZE;
typedef uint16_t WCHAR;

enum { KIND_COLOR = 0, KIND_WHITE = 1 };
enum { ERR_PRINTER = -1, ERR_FILE = -2, ERR_DATA = -3 };

typedef struct {
    int32_t kind, top, wait, width, height;
    uint8_t *rows;
} LAYER;

typedef struct {
    GTOPTION option;
    int32_t count;
    LAYER *layers;
    char dir[1024];         /* OpenPrinter's printer folder, used when option.szFileName is empty */
} DATA;

/* ---- strings and files ---- */

/* UTF-16 from a CharSet.Unicode import to UTF-8; NULL stays NULL. */
static char *utf8(const WCHAR *w)
{
    if (w == NULL)
        return NULL;
    size_t n = 0;
    while (w[n])
        n++;
    char *s = malloc(n * 3 + 1), *p = s;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) {
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
            *p++ = 0xF0 | (c >> 18);
            *p++ = 0x80 | ((c >> 12) & 0x3F);
        } else if (c >= 0x800)
            *p++ = 0xE0 | (c >> 12);
        if (c >= 0x800)
            *p++ = 0x80 | ((c >> 6) & 0x3F);
        else if (c >= 0x80)
            *p++ = 0xC0 | (c >> 6);
        *p++ = c < 0x80 ? c : 0x80 | (c & 0x3F);
    }
    *p = 0;
    return s;
}

/* A named output, or standard output for "". */
static FILE *open_out(const char *name)
{
    return name[0] ? fopen(name, "w") : stdout;
}

static void close_out(FILE *f)
{
    if (f == stdout)
        fflush(f);
    else
        fclose(f);
}

/* ---- print data ---- */

static void free_data(DATA *d)
{
    for (int i = 0; i < d->count; i++)
        free(d->layers[i].rows);
    free(d->layers);
    d->layers = NULL;
    d->count = 0;
}

static LAYER *add_layer(DATA *d, const LAYER *from)
{
    d->layers = realloc(d->layers, sizeof(LAYER) * (d->count + 1));
    LAYER *l = &d->layers[d->count++];
    *l = *from;
    size_t size = (size_t)l->width * l->height * 3;
    l->rows = malloc(size ? size : 1);
    if (from->rows)
        memcpy(l->rows, from->rows, size);
    return l;
}

static int read_data(const char *name, DATA *d)
{
    memset(d, 0, sizeof(*d));
    FILE *f = fopen(name, "rb");
    if (f == NULL)
        return ERR_FILE;
    char magic[4];
    int32_t count;
    int err = 0;
    if (fread(magic, 4, 1, f) != 1 || memcmp(magic, "GTXP", 4) != 0
        || fread(&d->option, sizeof(GTOPTION), 1, f) != 1 || fread(&count, 4, 1, f) != 1)
        err = ERR_DATA;
    for (int i = 0; err == 0 && i < count; i++) {
        LAYER l;
        if (fread(&l, 4, 5, f) != 5 || l.width < 0 || l.height < 0) {
            err = ERR_DATA;
            break;
        }
        l.rows = NULL;
        LAYER *added = add_layer(d, &l);
        size_t size = (size_t)l.width * l.height * 3;
        if (size && fread(added->rows, size, 1, f) != 1)
            err = ERR_DATA;
    }
    fclose(f);
    if (err)
        free_data(d);
    return err;
}

static int write_data(const char *name, const DATA *d)
{
    FILE *f = fopen(name, "wb");
    if (f == NULL)
        return ERR_FILE;
    fwrite("GTXP", 4, 1, f);
    fwrite(&d->option, sizeof(GTOPTION), 1, f);
    fwrite(&d->count, 4, 1, f);
    for (int i = 0; i < d->count; i++) {
        const LAYER *l = &d->layers[i];
        fwrite(l, 4, 5, f);
        fwrite(l->rows, 1, (size_t)l->width * l->height * 3, f);
    }
    return fclose(f) == 0 ? 0 : ERR_FILE;
}

/* Print time in seconds: per layer, height / 60 plus its wait. */
static int print_time(const DATA *d)
{
    int seconds = 0;
    for (int i = 0; i < d->count; i++)
        seconds += d->layers[i].height / 60 + d->layers[i].wait;
    return seconds;
}

/* ---- printers ---- */

/* The printer's folder (its UTF-16 name), or -1 when there is no such printer. */
static int printer_dir(const WCHAR *wprinter, char *dir, size_t size)
{
    const char *root = getenv("GTXPRO_PRINTERS");
    char *printer = utf8(wprinter);
    struct stat st;
    int err = ERR_PRINTER;
    if (root && printer && printer[0] && strchr(printer, '/') == NULL) {
        snprintf(dir, size, "%s/%s", root, printer);
        err = stat(dir, &st) == 0 && S_ISDIR(st.st_mode) ? 0 : ERR_PRINTER;
    }
    free(printer);
    return err;
}

/* Adds "<unix seconds> <group> <function> <arguments>" to the printer's log.txt. */
static void log_line(const char *dir, char group, const char *function, const char *arguments)
{
    char path[1100];
    snprintf(path, sizeof(path), "%s/log.txt", dir);
    FILE *f = fopen(path, "a");
    if (f) {
        fprintf(f, "%lld %c %s %s\n", (long long)time(NULL), group, function, arguments);
        fclose(f);
    }
}

/* Saves the data as jobs/<n>.arxp in the printer and logs a P line. */
static int receive_job(const char *dir, const DATA *d, const char *function, const char *arguments)
{
    char path[1200], line[1400];
    snprintf(path, sizeof(path), "%s/jobs", dir);
    mkdir(path, 0777);
    struct stat st;
    int n = 1;
    do
        snprintf(path, sizeof(path), "%s/jobs/%d.arxp", dir, n++);
    while (stat(path, &st) == 0);
    int err = write_data(path, d);
    if (err == 0) {
        snprintf(line, sizeof(line), "jobs/%d.arxp %s", n - 1, arguments);
        log_line(dir, 'P', function, line);
    }
    return err;
}

/* Sets key=value in the printer's settings.txt (replacing the line or adding one). */
static int set_setting(const char *dir, const char *key, int value)
{
    char path[1100], line[1024], *text = NULL;
    size_t length = 0, keylen = strlen(key);
    int found = 0;
    snprintf(path, sizeof(path), "%s/settings.txt", dir);
    FILE *f = fopen(path, "r");
    FILE *mem = open_memstream(&text, &length);
    while (f && fgets(line, sizeof(line), f)) {
        if (strncmp(line, key, keylen) == 0 && line[keylen] == '=') {
            fprintf(mem, "%s=%d\n", key, value);
            found = 1;
        } else
            fputs(line, mem);
    }
    if (!found)
        fprintf(mem, "%s=%d\n", key, value);
    fclose(mem);
    if (f)
        fclose(f);
    f = fopen(path, "w");
    if (f) {
        fputs(text, f);
        fclose(f);
    }
    free(text);
    return f ? 0 : ERR_FILE;
}

/* Sets the settings (name, value pairs, ended by NULL) and logs an M line. */
static int adjust(const WCHAR *wprinter, const char *function, const char *key1, int value1, ...)
{
    char dir[1024], arguments[256] = "";
    int err = printer_dir(wprinter, dir, sizeof(dir));
    if (err < 0)
        return err;
    va_list ap;
    va_start(ap, value1);
    for (const char *key = key1; key && err == 0; key = va_arg(ap, const char *)) {
        int value = key == key1 ? value1 : va_arg(ap, int);
        size_t used = strlen(arguments);
        snprintf(arguments + used, sizeof(arguments) - used, "%s%s=%d", used ? " " : "", key, value);
        err = set_setting(dir, key, value);
    }
    va_end(ap);
    if (err == 0)
        log_line(dir, 'M', function, arguments);
    return err;
}

/* Writes the settings lines of the printer whose keys start with prefix (or the value alone of
   the line whose key is prefix, when value_only) to name ("" = standard output). */
static int copy_settings(const char *dir, const WCHAR *wname, const char *prefix, int value_only)
{
    if (wname == NULL)
        return 0;
    char path[1100], line[1024], *name = utf8(wname);
    size_t n = strlen(prefix);
    snprintf(path, sizeof(path), "%s/settings.txt", dir);
    FILE *in = fopen(path, "r"), *out = open_out(name);
    free(name);
    if (out == NULL) {
        if (in)
            fclose(in);
        return ERR_FILE;
    }
    while (in && fgets(line, sizeof(line), in)) {
        if (strncmp(line, prefix, n) != 0)
            continue;
        if (!value_only)
            fputs(line, out);
        else if (line[n] == '=')
            fputs(line + n + 1, out);
    }
    if (in)
        fclose(in);
    close_out(out);
    return 0;
}

/* ---- exports: print data ---- */

int GTXproOpenPrinter(DATA **handle, const WCHAR *wprinter, GTOPTION option)
{
    DATA *d = calloc(1, sizeof(DATA));
    int err = option.szFileName[0] ? 0 : printer_dir(wprinter, d->dir, sizeof(d->dir));
    if (err < 0) {
        free(d);
        return err;
    }
    d->option = option;
    if (option.byTransLayer == 2 && option.szTransFile[0]) {
        DATA trans;
        err = read_data(option.szTransFile, &trans);
        if (err < 0) {
            free(d);
            return err;
        }
        if (trans.count > 0) {
            LAYER *white = add_layer(d, &trans.layers[0]);
            white->kind = KIND_WHITE;
        }
        free_data(&trans);
    }
    *handle = d;
    return 0;
}

int GTXproProcessImage(DATA *d, SIZE size, const uint8_t *bits, int y)
{
    LAYER *l = d->count ? &d->layers[d->count - 1] : NULL;
    if (l == NULL || l->kind != KIND_COLOR) {
        LAYER color = { KIND_COLOR, y, 0, size.cx, 0, NULL };
        l = add_layer(d, &color);
    }
    size_t row = (size_t)l->width * 3;
    l->rows = realloc(l->rows, row * (l->height + size.cy));
    memcpy(l->rows + row * l->height, bits, row * size.cy);
    l->height += size.cy;
    return 0;
}

int GTXproClosePrinter(DATA *d)
{
    int err = d->option.szFileName[0] ? write_data(d->option.szFileName, d)
                                      : receive_job(d->dir, d, "OpenPrinter", d->option.szJobName);
    free_data(d);
    free(d);
    return err;
}

/* Reads in, lets edit change the copy, and writes it to out. */
static int edit_data(const WCHAR *win, const WCHAR *wout, void (*edit)(DATA *, int), int param)
{
    char *in = utf8(win), *out = utf8(wout);
    DATA d;
    int err = read_data(in, &d);
    if (err == 0) {
        edit(&d, param);
        err = write_data(out, &d);
        free_data(&d);
    }
    free(in);
    free(out);
    return err;
}

static void set_highlight(DATA *d, int type) { d->option.byHighlight = 5 + 2 * type; }
static void set_double_print(DATA *d, int double_print) { d->option.byDoublePrint = double_print; }

int GTXproPolyEData(const WCHAR *in, const WCHAR *out, int type)
{
    return edit_data(in, out, set_highlight, type);
}

int GTXproReversalData(const WCHAR *in, const WCHAR *out, uint8_t double_print)
{
    return edit_data(in, out, set_double_print, double_print);
}

int GTXproSeparateData(const WCHAR *win, const WCHAR *wwhite, const WCHAR *wcolor)
{
    char *in = utf8(win), *names[2] = { utf8(wwhite), utf8(wcolor) };
    DATA d, part[2];
    memset(part, 0, sizeof(part));
    int err = read_data(in, &d);
    for (int i = 0; err == 0 && i < d.count; i++)
        add_layer(&part[d.layers[i].kind == KIND_WHITE ? 0 : 1], &d.layers[i]);
    for (int i = 0; i < 2; i++) {
        part[i].option = d.option;
        if (err == 0)
            err = write_data(names[i], &part[i]);
        free_data(&part[i]);
        free(names[i]);
    }
    free_data(&d);
    free(in);
    return err;
}

/* in1's header (byHighlight = highlight unless it is -1), in1's layers, then in2's with wait. */
static int stack_data(const WCHAR *win1, const WCHAR *win2, int wait, int highlight, const WCHAR *wout)
{
    char *names[3] = { utf8(win1), utf8(win2), utf8(wout) };
    DATA d1, d2;
    int err = read_data(names[0], &d1);
    if (err == 0 && (err = read_data(names[1], &d2)) == 0) {
        for (int i = 0; i < d2.count; i++)
            add_layer(&d1, &d2.layers[i])->wait = i == 0 ? wait : d2.layers[i].wait;
        if (highlight >= 0)
            d1.option.byHighlight = highlight;
        err = write_data(names[2], &d1);
        free_data(&d2);
    }
    free_data(&d1);
    for (int i = 0; i < 3; i++)
        free(names[i]);
    return err;
}

int GTXproStackData(const WCHAR *in1, const WCHAR *in2, int wait, const WCHAR *out)
{
    return stack_data(in1, in2, wait, -1, out);
}

int GTXproStackData_MMB(const WCHAR *in1, const WCHAR *in2, int wait, uint8_t highlight, const WCHAR *out)
{
    return stack_data(in1, in2, wait, highlight, out);
}

int GTXproPrintTime(const WCHAR *wdata, const WCHAR *wfile)
{
    char *name = utf8(wdata), *file = utf8(wfile);
    DATA d;
    int err = read_data(name, &d);
    FILE *out = err == 0 ? open_out(file) : NULL;
    if (out) {
        fprintf(out, "%d\n", print_time(&d));
        close_out(out);
    } else if (err == 0)
        err = ERR_FILE;
    free_data(&d);
    free(name);
    free(file);
    return err;
}

/* Writes the layer as an RGB PNG, shrunk by the smallest whole factor that fits limit. */
static int write_png(const char *name, const LAYER *l, SIZE limit)
{
    int factor = 1;
    while ((limit.cx > 0 && l->width / factor > limit.cx) || (limit.cy > 0 && l->height / factor > limit.cy))
        factor++;
    int width = l->width / factor, height = l->height / factor;
    FILE *f = fopen(name, "wb");
    if (f == NULL || width == 0 || height == 0) {
        if (f)
            fclose(f);
        return ERR_FILE;
    }
    png_structp png = png_create_write_struct(PNG_LIBPNG_VER_STRING, NULL, NULL, NULL);
    png_infop info = png_create_info_struct(png);
    uint8_t *row = malloc((size_t)width * 3);
    png_init_io(png, f);
    png_set_IHDR(png, info, width, height, 8, PNG_COLOR_TYPE_RGB, PNG_INTERLACE_NONE,
                 PNG_COMPRESSION_TYPE_DEFAULT, PNG_FILTER_TYPE_DEFAULT);
    png_write_info(png, info);
    for (int y = 0; y < height; y++) {
        for (int x = 0; x < width; x++)
            memcpy(row + x * 3, l->rows + ((size_t)y * factor * l->width + (size_t)x * factor) * 3, 3);
        png_write_row(png, row);
    }
    png_write_end(png, NULL);
    png_destroy_write_struct(&png, &info);
    free(row);
    return fclose(f) == 0 ? 0 : ERR_FILE;
}

int GTXproExtractData(const WCHAR *wdata, GTDATA *out, const WCHAR *wimage, SIZE limit)
{
    static const char *platens[] = { "16x21", "16x18", "14x16", "10x12", "7x8" };
    char *name = utf8(wdata), *image = utf8(wimage);
    DATA d;
    struct stat st;
    int err = read_data(name, &d);
    if (err == 0) {
        const GTOPTION *o = &d.option;
        snprintf(out->szJobName, sizeof(out->szJobName), "%s", o->szJobName);
        stat(name, &st);
        strftime(out->szDateTime, sizeof(out->szDateTime), "%Y/%m/%d %H:%M:%S", localtime(&st.st_mtime));
        snprintf(out->szPlatenSize, sizeof(out->szPlatenSize), "%s", platens[o->byPlatenSize < 5 ? o->byPlatenSize : 2]);
        out->byInk = o->byInk;
        out->byWInkVer = o->byWInkVer;
        out->byHighlight = o->byHighlight;
        out->byChoke = o->byChoke;
        out->byDoublePrint = o->byDoublePrint;
        out->bPause = o->bPause;
        out->bDivide = o->bDivide;
        out->bMultiple = o->bMultiple;
        out->bUniPrint = o->bUniPrint;
        out->uiTime = print_time(&d);
    }
    if (err == 0 && image) {
        err = ERR_FILE;
        for (int i = 0; i < d.count; i++)
            if (d.layers[i].kind == KIND_COLOR) {
                err = write_png(image, &d.layers[i], limit);
                break;
            }
    }
    free_data(&d);
    free(name);
    free(image);
    return err;
}

/* ---- exports: printers ---- */

int GTXproEnumPrinters(int (*callback)(const char *))
{
    const char *root = getenv("GTXPRO_PRINTERS");
    DIR *dir = root ? opendir(root) : NULL;
    struct dirent *e;
    char path[1024];
    struct stat st;
    int count = 0;
    while (dir && (e = readdir(dir)) != NULL) {
        snprintf(path, sizeof(path), "%s/%s", root, e->d_name);
        if (e->d_name[0] != '.' && stat(path, &st) == 0 && S_ISDIR(st.st_mode)) {
            callback(e->d_name);
            count++;
        }
    }
    if (dir)
        closedir(dir);
    return count;
}

/* Sends a print-data file to the printer. */
static int send_file(const WCHAR *wprinter, const WCHAR *wfile, const char *function, const char *arguments)
{
    char *file = utf8(wfile), dir[1024];
    DATA d;
    int err = printer_dir(wprinter, dir, sizeof(dir));
    if (err == 0 && (err = read_data(file, &d)) == 0) {
        err = receive_job(dir, &d, function, arguments);
        free_data(&d);
    }
    free(file);
    return err;
}

int GTXproPrintData(const WCHAR *printer, const WCHAR *file, const WCHAR *wjob)
{
    char *job = utf8(wjob);
    int err = send_file(printer, file, "PrintData", job ? job : "");
    free(job);
    return err;
}

int GTXproPrintData_AJD(const WCHAR *printer, const WCHAR *file, uint8_t auto_job_delete)
{
    char arguments[8];
    snprintf(arguments, sizeof(arguments), "%d", auto_job_delete);
    return send_file(printer, file, "PrintData_AJD", arguments);
}

int GTXproControlPrinter(const WCHAR *wprinter, int type, int param1, int param2)
{
    char dir[1024], arguments[64];
    int err = printer_dir(wprinter, dir, sizeof(dir));
    if (err < 0)
        return err;
    if (type == 2 || type == 3)
        err = set_setting(dir, "Status.PrintEnable", type == 3);
    else if (type == 4 || type == 5)
        err = set_setting(dir, "Status.MenuLock", type == 4);
    snprintf(arguments, sizeof(arguments), "%d %d %d", type, param1, param2);
    if (err == 0)
        log_line(dir, 'O', "ControlPrinter", arguments);
    return err;
}

/* Writes each of the three parts of the printer's settings to its name, where given. */
static int copy_parts(const WCHAR *wprinter, const WCHAR *names[3], const char *keys[3], int value_only)
{
    char dir[1024];
    int err = printer_dir(wprinter, dir, sizeof(dir));
    for (int i = 0; i < 3 && err == 0; i++)
        err = copy_settings(dir, names[i], keys[i], value_only);
    return err;
}

int GTXproGetStatus(const WCHAR *printer, const WCHAR *status, const WCHAR *option, const WCHAR *maint)
{
    const WCHAR *names[3] = { status, option, maint };
    const char *keys[3] = { "Status.", "Option.", "Maint." };
    return copy_parts(printer, names, keys, 0);
}

int GTXproGetNumber(const WCHAR *printer, const WCHAR *device, const WCHAR *serial, const WCHAR *mac)
{
    const WCHAR *names[3] = { device, serial, mac };
    const char *keys[3] = { "Number.Device", "Number.Serial", "Number.MAC" };
    return copy_parts(printer, names, keys, 1);
}

int GTXproGetLog(const WCHAR *wprinter, const WCHAR *wfile)
{
    char *file = utf8(wfile), dir[1024], path[1100], buffer[4096];
    int err = printer_dir(wprinter, dir, sizeof(dir));
    FILE *in = NULL, *out = NULL;
    if (err == 0) {
        snprintf(path, sizeof(path), "%s/log.txt", dir);
        in = fopen(path, "r");
        out = fopen(file, "w");
        err = out ? 0 : ERR_FILE;
    }
    size_t n;
    while (in && out && (n = fread(buffer, 1, sizeof(buffer), in)) > 0)
        fwrite(buffer, 1, n, out);
    if (in)
        fclose(in);
    if (out && fclose(out) != 0)
        err = ERR_FILE;
    free(file);
    return err;
}

int GTXproPickLog(const WCHAR *wlog, const WCHAR *wprint, const WCHAR *woper, const WCHAR *wmaint,
                  int64_t start, int64_t end)
{
    const WCHAR *wnames[3] = { wprint, woper, wmaint };
    char *log = utf8(wlog), line[4096], *name;
    FILE *in = fopen(log, "r"), *out[3] = { NULL, NULL, NULL };
    int err = in ? 0 : ERR_FILE;
    for (int i = 0; i < 3 && err == 0; i++)
        if ((name = utf8(wnames[i])) != NULL) {
            out[i] = fopen(name, "w");
            err = out[i] ? 0 : ERR_FILE;
            free(name);
        }
    while (err == 0 && fgets(line, sizeof(line), in)) {
        long long t;
        char group;
        if (sscanf(line, "%lld %c", &t, &group) != 2 || (start && t < start) || (end && t > end))
            continue;
        const char *at = strchr("POM", group);
        if (group && at && out[at - "POM"])
            fputs(line, out[at - "POM"]);
    }
    for (int i = 0; i < 3; i++)
        if (out[i] && fclose(out[i]) != 0)
            err = ERR_FILE;
    if (in)
        fclose(in);
    free(log);
    return err;
}

/* ---- exports: adjustments ---- */

int GTXproVRating(const WCHAR *printer, int head, int v)
{
    return adjust(printer, "VRating", head ? "Maint.VRating1" : "Maint.VRating0", v, NULL);
}

int GTXproFiringAdjust(const WCHAR *printer, int head, int firing)
{
    return adjust(printer, "FiringAdjust", head ? "Maint.Firing1" : "Maint.Firing0", firing, NULL);
}

int GTXproResetFiringAdjust(const WCHAR *printer, int head)
{
    return adjust(printer, "ResetFiringAdjust", head ? "Maint.Firing1" : "Maint.Firing0", 0, NULL);
}

int GTXproPlatenAdjust(const WCHAR *printer, int forward, int reverse)
{
    return adjust(printer, "PlatenAdjust", "Maint.PlatenFwd", forward, "Maint.PlatenRvs", reverse, NULL);
}

int GTXproPlatenAdjust2(const WCHAR *printer, int n1, int n2, int n3, int n4)
{
    return adjust(printer, "PlatenAdjust2", "Maint.Platen1", n1, "Maint.Platen2", n2,
                  "Maint.Platen3", n3, "Maint.Platen4", n4, NULL);
}

int GTXproResetPlatenAdjust(const WCHAR *printer)
{
    return adjust(printer, "ResetPlatenAdjust", "Maint.PlatenFwd", 0, "Maint.PlatenRvs", 0,
                  "Maint.Platen1", 0, "Maint.Platen2", 0, "Maint.Platen3", 0, "Maint.Platen4", 0, NULL);
}

int GTXproWhiteColorAdjust(const WCHAR *printer, int x, int y)
{
    return adjust(printer, "WhiteColorAdjust", "Maint.WhiteX", x, "Maint.WhiteY", y, NULL);
}

int GTXproResetWhiteColorAdjust(const WCHAR *printer)
{
    return adjust(printer, "ResetWhiteColorAdjust", "Maint.WhiteX", 0, "Maint.WhiteY", 0, NULL);
}

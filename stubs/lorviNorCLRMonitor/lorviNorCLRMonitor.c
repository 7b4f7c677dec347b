/*
 * Stand-in for lorviNorCLRMonitor, the native library of the CLR profiler that hosts 007_telvoNia.
 * It is not the profiler: each of the 21 functions that 007's Imports.cs declares only appends one line,
 * "name<TAB>arg<TAB>arg...", to the file named by LORVINOR_RECORD (default: lorviNorCLRMonitor.txt in the
 * current folder), so that the example and the tests can read what the helper passed. Strings arrive as
 * UTF-16 and are written as UTF-8, tabs and line breaks turned to spaces, null as "(null)". Npr and FinT
 * answer an empty reply, which the caller frees with Marshal.FreeCoTaskMem.
 *
 * Build (Mono finds it beside the assembly that imports it):
 *   gcc -shared -fPIC -O2 -o stubs/lorviNorCLRMonitor/bin/liblorviNorCLRMonitor.so stubs/lorviNorCLRMonitor/lorviNorCLRMonitor.c
 */
#include <pthread.h>
#include <stdarg.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

typedef const uint16_t *wstr;

static pthread_mutex_t record_lock = PTHREAD_MUTEX_INITIALIZER;

static void put_wstr(FILE *f, wstr s)
{
    if (s == NULL) {
        fputs("(null)", f);
        return;
    }
    for (; *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            s++;
        }
        if (c == '\t' || c == '\n' || c == '\r')
            c = ' ';
        if (c < 0x80) {
            fputc((int)c, f);
        } else if (c < 0x800) {
            fputc(0xC0 | (c >> 6), f);
            fputc(0x80 | (c & 0x3F), f);
        } else if (c < 0x10000) {
            fputc(0xE0 | (c >> 12), f);
            fputc(0x80 | ((c >> 6) & 0x3F), f);
            fputc(0x80 | (c & 0x3F), f);
        } else {
            fputc(0xF0 | (c >> 18), f);
            fputc(0x80 | ((c >> 12) & 0x3F), f);
            fputc(0x80 | ((c >> 6) & 0x3F), f);
            fputc(0x80 | (c & 0x3F), f);
        }
    }
}

/* kinds: one letter an argument: s UTF-16 string, u pointer-sized unsigned, p pointer-sized signed, i int */
static void record(const char *name, const char *kinds, ...)
{
    const char *path = getenv("LORVINOR_RECORD");
    va_list ap;
    FILE *f;

    pthread_mutex_lock(&record_lock);
    f = fopen(path != NULL && *path ? path : "lorviNorCLRMonitor.txt", "a");
    if (f != NULL) {
        fputs(name, f);
        va_start(ap, kinds);
        for (; *kinds; kinds++) {
            fputc('\t', f);
            switch (*kinds) {
            case 's': put_wstr(f, va_arg(ap, wstr)); break;
            case 'u': fprintf(f, "%zu", va_arg(ap, size_t)); break;
            case 'p': fprintf(f, "%td", va_arg(ap, ptrdiff_t)); break;
            default: fprintf(f, "%d", va_arg(ap, int)); break;
            }
        }
        va_end(ap);
        fputc('\n', f);
        fclose(f);
    }
    pthread_mutex_unlock(&record_lock);
}

static uint16_t *empty_reply(void)
{
    return calloc(1, sizeof(uint16_t));
}

void nef(size_t functionID, size_t fType) { record("nef", "uu", functionID, fType); }

void neef(size_t functionID) { record("neef", "u", functionID); }

void lac(ptrdiff_t flag, wstr connectStr, wstr commandStr, wstr dbName, wstr dbSource, wstr siteName)
{
    record("lac", "psssss", flag, connectStr, commandStr, dbName, dbSource, siteName);
}

uint16_t *Npr(wstr moduleIDCur, wstr mName, wstr threadID, wstr sessionID, wstr reqID, wstr siteID,
              wstr siteName, wstr nodeOrder, wstr dateTime, wstr utcdateTime, wstr rType, wstr rCode,
              wstr headStr, wstr cookStr, wstr userAgent, int flag)
{
    record("Npr", "sssssssssssssssi", moduleIDCur, mName, threadID, sessionID, reqID, siteID, siteName,
           nodeOrder, dateTime, utcdateTime, rType, rCode, headStr, cookStr, userAgent, flag);
    return empty_reply();
}

void Mt(void) { record("Mt", ""); }

void DbNed(wstr errName, wstr errorDesc, wstr stackTrace, wstr rID)
{
    record("DbNed", "ssss", errName, errorDesc, stackTrace, rID);
}

void Ned(wstr errName, wstr errorDesc, wstr stackTrace, wstr rID, wstr islog4net)
{
    record("Ned", "sssss", errName, errorDesc, stackTrace, rID, islog4net);
}

void Necd(wstr Url, wstr Port, wstr nodeStr, wstr TempWSNode)
{
    record("Necd", "ssss", Url, Port, nodeStr, TempWSNode);
}

void MapQName(wstr QName, int Qid) { record("MapQName", "si", QName, Qid); }

void mLServer(wstr lServer) { record("mLServer", "s", lServer); }

void TagResHTExit(wstr StatusCode) { record("TagResHTExit", "s", StatusCode); }

void MDBCall(wstr dbName, wstr host, wstr port, wstr cmd)
{
    record("MDBCall", "ssss", dbName, host, port, cmd);
}

uint16_t *FinT(void)
{
    record("FinT", "");
    return empty_reply();
}

void DcCalRec(wstr StatusCode, wstr siteN, size_t funcId, int fType)
{
    record("DcCalRec", "ssui", StatusCode, siteN, funcId, fType);
}

void DCStat(wstr dcValue, int dcType) { record("DCStat", "si", dcValue, dcType); }

void StoreTaskGUID(wstr taskID, int taskno) { record("StoreTaskGUID", "si", taskID, taskno); }

void ServeTaskGUID(wstr taskID, wstr dateStr, wstr utcdateStr)
{
    record("ServeTaskGUID", "sss", taskID, dateStr, utcdateStr);
}

void FinTaskExec(void) { record("FinTaskExec", ""); }

void Tpr(wstr dateStr, wstr utcdateStr, int flag, wstr rGUID, wstr nodeStr, wstr siteName, wstr appName,
         wstr rawURL)
{
    record("Tpr", "ssisssss", dateStr, utcdateStr, flag, rGUID, nodeStr, siteName, appName, rawURL);
}

void NTagThread(wstr rGUID, wstr nodeStr, wstr siteName, wstr appName, wstr rawURL)
{
    record("NTagThread", "sssss", rGUID, nodeStr, siteName, appName, rawURL);
}

void TStart(wstr tCount) { record("TStart", "s", tCount); }

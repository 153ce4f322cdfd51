/*
 * Stand-in for Windows COM activation and the DDV collector service, which don't exist on Linux.
 * Built with gcc to stubs/libole32.so, which Mono loads as "ole32.dll" through LD_LIBRARY_PATH.
 * CoCreateInstance serves DDVComInterface2Class; the service's data comes from files in the
 * folder named by DDV_HOME (read at each call): the first line of DDV_HOME/version, and the
 * records of DDV_HOME/periodic.txt, one a line: type code, timestamp, then the record's values.
 * Strings cross as BSTRs of 8-bit characters widened to UTF-16, so names and paths are ASCII.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef int32_t HRESULT;
typedef uint16_t *BSTR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define S_OK ((HRESULT)0)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_FAIL ((HRESULT)0x80004005)
#define E_UNEXPECTED ((HRESULT)0x8000FFFF)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define E_NO_MORE_ITEMS ((HRESULT)0x80070103)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)

static const GUID IID_IUnknown = { 0, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID CLSID_DDVComInterface2Class = { 0xE8212983, 0x3D8A, 0x4D0D, { 0xAA, 0x53, 0x17, 0xEA, 0x32, 0xD9, 0x7F, 0xBE } };
static const GUID IID_IDDVInfo2 = { 0x03403986, 0xE308, 0x4033, { 0x9B, 0xB4, 0xF7, 0xA9, 0xEB, 0x64, 0x62, 0x19 } };
static const GUID IID_IDDVRawPeriodicInterface2 = { 0x986382AE, 0x7568, 0x4CFB, { 0x9A, 0x44, 0xFB, 0xE4, 0x8E, 0x20, 0xA1, 0x17 } };
static const GUID IID_IDDVGenSummary2 = { 0x7C0497A3, 0x6070, 0x4816, { 0xAA, 0x19, 0xEB, 0xAA, 0x7E, 0x45, 0xD9, 0xA6 } };
static const GUID IID_IDDVConfig2 = { 0xE5860C01, 0x8C85, 0x4851, { 0xA5, 0xD4, 0x29, 0xB5, 0xD9, 0x81, 0x60, 0xA8 } };
static const GUID IID_IDDVPeriodic2 = { 0x9BD7C3E5, 0x4934, 0x4A1D, { 0x83, 0x21, 0x42, 0xAE, 0x00, 0xA6, 0xFD, 0xD2 } };

struct rec { int code; long long ts; char *vals, *buf, **tok; int ntok; };

struct obj;
/* One interface pointer of an object: its vtable and the object that owns it. */
struct tear { void **vtbl; struct obj *owner; };
struct obj {
	struct tear tear[4];
	const GUID *iids[4];
	int n;
	long refs;
	struct rec *recs;
	int nrec, cur;
};

/* ---- helpers ---- */

static char *home_path(const char *name)
{
	const char *home = getenv("DDV_HOME");
	if (!home || !*home)
		return NULL;
	char *p = malloc(strlen(home) + strlen(name) + 2);
	sprintf(p, *name ? "%s/%s" : "%s", home, name);
	return p;
}

static BSTR bstr(const char *s)
{
	size_t n = strlen(s);
	uint32_t *p = malloc(4 + 2 * n + 2);
	p[0] = (uint32_t)(2 * n);
	BSTR b = (BSTR)(p + 1);
	for (size_t i = 0; i <= n; i++)
		b[i] = (unsigned char)s[i];
	return b;
}

static char *narrow(BSTR b)
{
	size_t n = 0;
	while (b[n])
		n++;
	char *s = malloc(n + 1);
	for (size_t i = 0; i <= n; i++)
		s[i] = (char)b[i];
	return s;
}

static HRESULT folder(const char *name, BSTR *out)
{
	char *p = home_path(name);
	*out = NULL;
	if (!p)
		return E_FAIL;
	*out = bstr(p);
	free(p);
	return S_OK;
}

static void free_recs(struct rec *r, int n)
{
	for (int i = 0; i < n; i++) {
		free(r[i].vals);
		free(r[i].buf);
		free(r[i].tok);
	}
	free(r);
}

/* Reads DDV_HOME/periodic.txt; a missing file holds no records. */
static int load(struct rec **out)
{
	char *p = home_path("periodic.txt");
	FILE *f = p ? fopen(p, "r") : NULL;
	char *line = NULL;
	size_t cap = 0;
	int n = 0;
	free(p);
	*out = NULL;
	if (!f)
		return 0;
	while (getline(&line, &cap, f) > 0) {
		struct rec r = { 0 };
		int used = 0;
		if (sscanf(line, "%d %lld %n", &r.code, &r.ts, &used) < 2)
			continue;
		r.vals = strdup(line + used);
		r.vals[strcspn(r.vals, "\r\n")] = 0;
		r.buf = strdup(r.vals);
		for (char *t = strtok(r.buf, " \t"); t; t = strtok(NULL, " \t")) {
			r.tok = realloc(r.tok, (r.ntok + 1) * sizeof *r.tok);
			r.tok[r.ntok++] = t;
		}
		*out = realloc(*out, (n + 1) * sizeof **out);
		(*out)[n++] = r;
	}
	free(line);
	fclose(f);
	return n;
}

/* ---- IUnknown, shared by every interface ---- */

static HRESULT QueryInterface(struct tear *self, const GUID *iid, void **out)
{
	struct obj *o = self->owner;
	for (int i = 0; i < o->n; i++)
		if (!memcmp(iid, o->iids[i], sizeof *iid) || (i == 0 && !memcmp(iid, &IID_IUnknown, sizeof *iid))) {
			__atomic_add_fetch(&o->refs, 1, __ATOMIC_SEQ_CST);
			*out = &o->tear[i];
			return S_OK;
		}
	*out = NULL;
	return E_NOINTERFACE;
}

static uint32_t AddRef(struct tear *self)
{
	return (uint32_t)__atomic_add_fetch(&self->owner->refs, 1, __ATOMIC_SEQ_CST);
}

static uint32_t Release(struct tear *self)
{
	struct obj *o = self->owner;
	long left = __atomic_sub_fetch(&o->refs, 1, __ATOMIC_SEQ_CST);
	if (!left) {
		free_recs(o->recs, o->nrec);
		free(o);
	}
	return (uint32_t)left;
}

static struct obj *new_obj(int n, void ***vtbls, const GUID **iids)
{
	struct obj *o = calloc(1, sizeof *o);
	o->n = n;
	o->refs = 1;
	o->cur = -1;
	for (int i = 0; i < n; i++) {
		o->tear[i].vtbl = vtbls[i];
		o->tear[i].owner = o;
		o->iids[i] = iids[i];
	}
	return o;
}

/* ---- IDDVInfo2 ---- */

static HRESULT GetProductVersion(struct tear *self, BSTR *versionString, int32_t *majorVer, int32_t *minorVer, int32_t *buildNum)
{
	char *p = home_path("version"), line[256];
	FILE *f = p ? fopen(p, "r") : NULL;
	free(p);
	*versionString = NULL;
	if (!f)
		return E_FAIL;
	if (!fgets(line, sizeof line, f))
		line[0] = 0;
	fclose(f);
	line[strcspn(line, "\r\n")] = 0;
	*majorVer = *minorVer = *buildNum = 0;
	sscanf(line, "%d.%d.%d", majorVer, minorVer, buildNum);
	*versionString = bstr(line);
	return S_OK;
}

static HRESULT GetInstallationFolder(struct tear *self, BSTR *out) { return folder("", out); }
static HRESULT GetSummaryFolder(struct tear *self, BSTR *out) { return folder("Summary", out); }
static HRESULT GetAlertFolder(struct tear *self, BSTR *out) { return folder("Alerts", out); }

/* ---- IDDVPeriodic2 ---- */

static HRESULT GetFirstRecord(struct tear *self, int32_t *code, int64_t *timeStamp);
static HRESULT GetNextRecord(struct tear *self, int32_t *code, int64_t *timeStamp);

static HRESULT current(struct tear *self, int code, int need, struct rec **out)
{
	struct obj *o = self->owner;
	if (o->cur < 0 || o->recs[o->cur].code != code)
		return E_UNEXPECTED;
	*out = &o->recs[o->cur];
	return (*out)->ntok < need ? E_INVALIDARG : S_OK;
}

#define RECORD(code, need) struct rec *r; HRESULT hr = current(self, code, need, &r); if (hr) return hr
#define I(i) ((int32_t)strtol(r->tok[i], NULL, 10))
#define U(i) ((uint32_t)strtoul(r->tok[i], NULL, 10))
#define L(i) ((int64_t)strtoll(r->tok[i], NULL, 10))
#define UL(i) ((uint64_t)strtoull(r->tok[i], NULL, 10))

static HRESULT GetPowerMgmtState(struct tear *self, int32_t *sysState, int32_t *acState)
{
	RECORD(2, 2);
	*sysState = I(0); *acState = I(1);
	return S_OK;
}

static HRESULT GetAcDcState(struct tear *self, int32_t *state) { RECORD(3, 1); *state = I(0); return S_OK; }
static HRESULT GetAcAdapterType(struct tear *self, int32_t *watts) { RECORD(4, 1); *watts = I(0); return S_OK; }
static HRESULT GetLidState(struct tear *self, int32_t *closed) { RECORD(5, 1); *closed = I(0); return S_OK; }
static HRESULT GetDockState(struct tear *self, int32_t *docked) { RECORD(6, 1); *docked = I(0); return S_OK; }

static HRESULT GetBatteryInfo(struct tear *self, int32_t *batteryNum, int32_t *MACode, int32_t *RSOC, int32_t *Current, int32_t *Voltage, int32_t *Temperature)
{
	RECORD(7, 6);
	*batteryNum = I(0); *MACode = I(1); *RSOC = I(2); *Current = I(3); *Voltage = I(4); *Temperature = I(5);
	return S_OK;
}

static HRESULT GetBatteryTimerData(struct tear *self, int32_t *batteryNum, int32_t *info)
{
	RECORD(8, 2);
	*batteryNum = I(0); *info = I(1);
	return S_OK;
}

static HRESULT GetCpuData(struct tear *self, int32_t *numProcessors, int32_t *C1, int32_t *C2, int32_t *C3, int32_t *CPUUtilization, int32_t *Throttle)
{
	RECORD(9, 6);
	*numProcessors = I(0); *C1 = I(1); *C2 = I(2); *C3 = I(3); *CPUUtilization = I(4); *Throttle = I(5);
	return S_OK;
}

static HRESULT GetPercentProcessorTime(struct tear *self, int32_t cpuNum, int32_t *percentProcessorTime)
{
	RECORD(9, 6);
	if (cpuNum < 0 || 6 + cpuNum >= r->ntok)
		return E_INVALIDARG;
	*percentProcessorTime = I(6 + cpuNum);
	return S_OK;
}

static HRESULT GetNetData(struct tear *self, BSTR *name, int64_t *bytesPerSec, BSTR *macAddr, int32_t *acState, int32_t *wlanFlags)
{
	*name = *macAddr = NULL;
	RECORD(10, 5);
	*name = bstr(r->tok[0]); *bytesPerSec = L(1); *macAddr = bstr(r->tok[2]); *acState = I(3); *wlanFlags = I(4);
	return S_OK;
}

static HRESULT GetThermTemperature(struct tear *self, int32_t *thermistorNum, int32_t *Temperature)
{
	RECORD(12, 2);
	*thermistorNum = I(0); *Temperature = I(1);
	return S_OK;
}

static HRESULT GetMemoryData(struct tear *self, uint64_t *pagesPerSec, uint64_t *freeMem, uint64_t *availMem)
{
	RECORD(13, 3);
	*pagesPerSec = UL(0); *freeMem = UL(1); *availMem = UL(2);
	return S_OK;
}

static HRESULT GetDiskData(struct tear *self, int32_t *diskNum, uint64_t *estimatedReads, uint64_t *estimatedWrites, int32_t *percentDiskReadTime, int32_t *percentDiskWriteTime, int32_t *percentDiskIdleTime)
{
	RECORD(15, 6);
	*diskNum = I(0); *estimatedReads = UL(1); *estimatedWrites = UL(2);
	*percentDiskReadTime = I(3); *percentDiskWriteTime = I(4); *percentDiskIdleTime = I(5);
	return S_OK;
}

static HRESULT GetDiskTemperature(struct tear *self, int32_t *diskNum, int32_t *Temperature)
{
	RECORD(16, 2);
	*diskNum = I(0); *Temperature = I(1);
	return S_OK;
}

static HRESULT GetPerfEvent(struct tear *self, int32_t *processorQueueLength, int32_t *threadCount)
{
	RECORD(19, 2);
	*processorQueueLength = I(0); *threadCount = I(1);
	return S_OK;
}

static HRESULT GetIntelPerfData(struct tear *self, uint32_t Cpu, uint32_t *acState, float *ActiveFreq)
{
	RECORD(24, 1);
	if (Cpu >= (uint32_t)r->ntok - 1)
		return E_INVALIDARG;
	*acState = U(0); *ActiveFreq = strtof(r->tok[1 + Cpu], NULL);
	return S_OK;
}

static HRESULT GetGraphicsPerfData(struct tear *self, uint32_t gpu, uint32_t *acState, uint32_t *gpuUtilization, uint32_t *memUtilization, uint32_t *engineUtilization, uint32_t *busUtilization, uint32_t *fanSpeedPercent, uint32_t *temperatureC)
{
	RECORD(25, 1);
	if (gpu >= (uint32_t)(r->ntok - 1) / 6)
		return E_INVALIDARG;
	int b = 1 + 6 * (int)gpu;
	*acState = U(0); *gpuUtilization = U(b); *memUtilization = U(b + 1); *engineUtilization = U(b + 2);
	*busUtilization = U(b + 3); *fanSpeedPercent = U(b + 4); *temperatureC = U(b + 5);
	return S_OK;
}

static void *periodic_vt[] = { QueryInterface, AddRef, Release, GetFirstRecord, GetNextRecord,
	GetPowerMgmtState, GetAcDcState, GetAcAdapterType, GetLidState, GetDockState, GetBatteryInfo,
	GetBatteryTimerData, GetCpuData, GetPercentProcessorTime, GetNetData, GetThermTemperature,
	GetMemoryData, GetDiskData, GetDiskTemperature, GetPerfEvent, GetIntelPerfData, GetGraphicsPerfData };

static HRESULT GetNextRecord(struct tear *self, int32_t *code, int64_t *timeStamp)
{
	struct obj *o = self->owner;
	if (o->cur + 1 >= o->nrec)
		return E_NO_MORE_ITEMS;
	o->cur++;
	*code = o->recs[o->cur].code;
	*timeStamp = o->recs[o->cur].ts;
	return S_OK;
}

static HRESULT GetFirstRecord(struct tear *self, int32_t *code, int64_t *timeStamp)
{
	struct obj *o = self->owner;
	free_recs(o->recs, o->nrec);
	o->nrec = load(&o->recs);
	o->cur = -1;
	return GetNextRecord(self, code, timeStamp);
}

/* ---- IDDVRawPeriodicInterface2 ---- */

static HRESULT GetPeriodicInstance(struct tear *self, void **out)
{
	void **vt[] = { periodic_vt };
	const GUID *iids[] = { &IID_IDDVPeriodic2 };
	*out = &new_obj(1, vt, iids)->tear[0];
	return S_OK;
}

/* ---- IDDVGenSummary2 ---- */

/* The DDV_DATA_FILTERS bit that a record kind falls under, or 0. */
static int filter_of(int code)
{
	switch (code) {
	case 7: case 8: return 1;
	case 12: return 2;
	case 11: return 4;
	case 9: case 19: case 24: return 8;
	case 13: return 16;
	case 10: return 32;
	case 15: case 16: return 64;
	case 25: return 128;
	default: return 0;
	}
}

static HRESULT write_summary(const char *path, long long start, long long end, int filters, struct rec *r, int n)
{
	FILE *f = fopen(path, "w");
	if (!f)
		return E_FAIL;
	fprintf(f, "<Summary start=\"%lld\" end=\"%lld\" filters=\"%d\">\n", start, end, filters);
	for (int i = 0; i < n; i++)
		if (r[i].ts >= start && r[i].ts <= end && (filter_of(r[i].code) & filters))
			fprintf(f, "  <Record type=\"%d\" timeStamp=\"%lld\">%s</Record>\n", r[i].code, r[i].ts, r[i].vals);
	fprintf(f, "</Summary>\n");
	return fclose(f) ? E_FAIL : S_OK;
}

static HRESULT GenerateSummaryFromPeriodicSnapshots(struct tear *self, int64_t startTimeStampUtc, int64_t endTimeStampUtc, int32_t filters, BSTR summaryXmlFullPath)
{
	if (!summaryXmlFullPath || !summaryXmlFullPath[0])
		return E_INVALIDARG;
	struct rec *r;
	int n = load(&r);
	char *path = narrow(summaryXmlFullPath);
	HRESULT hr = write_summary(path, startTimeStampUtc, endTimeStampUtc, filters, r, n);
	free(path);
	free_recs(r, n);
	return hr;
}

static HRESULT GenerateSummary(struct tear *self)
{
	char *dir = home_path("Summary");
	if (!dir)
		return E_FAIL;
	mkdir(dir, 0777);
	char *path = malloc(strlen(dir) + 13);
	sprintf(path, "%s/summary.xml", dir);
	struct rec *r;
	int n = load(&r);
	long long start = n ? r[0].ts : 0, end = start;
	for (int i = 0; i < n; i++) {
		if (r[i].ts < start)
			start = r[i].ts;
		if (r[i].ts > end)
			end = r[i].ts;
	}
	HRESULT hr = write_summary(path, start, end, 255, r, n);
	free(dir);
	free(path);
	free_recs(r, n);
	return hr;
}

/* ---- IDDVConfig2 ---- */

static char **clients;
static int nclients;

static int find_client(const char *name)
{
	for (int i = 0; i < nclients; i++)
		if (!strcmp(clients[i], name))
			return i;
	return -1;
}

static HRESULT GetDDVServiceStatus(struct tear *self, int32_t *serviceEnabled, int32_t *serviceStatus)
{
	*serviceEnabled = 1;
	*serviceStatus = nclients ? 7 : 4;
	return S_OK;
}

static HRESULT TurnOnPerformanceMode(struct tear *self, BSTR clientName)
{
	if (!clientName || !clientName[0])
		return E_INVALIDARG;
	char *name = narrow(clientName);
	if (find_client(name) >= 0) {
		free(name);
		return S_OK;
	}
	clients = realloc(clients, (nclients + 1) * sizeof *clients);
	clients[nclients++] = name;
	return S_OK;
}

static HRESULT TurnOffPerformanceMode(struct tear *self, BSTR clientName)
{
	if (!clientName || !clientName[0])
		return E_INVALIDARG;
	char *name = narrow(clientName);
	int i = find_client(name);
	free(name);
	if (i >= 0) {
		free(clients[i]);
		clients[i] = clients[--nclients];
	}
	return S_OK;
}

/* ---- activation ---- */

static void *info_vt[] = { QueryInterface, AddRef, Release, GetProductVersion, GetInstallationFolder, GetSummaryFolder, GetAlertFolder };
static void *raw_vt[] = { QueryInterface, AddRef, Release, GetPeriodicInstance };
static void *summary_vt[] = { QueryInterface, AddRef, Release, GenerateSummaryFromPeriodicSnapshots, GenerateSummary };
static void *config_vt[] = { QueryInterface, AddRef, Release, GetDDVServiceStatus, TurnOnPerformanceMode, TurnOffPerformanceMode };

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t ctx, const GUID *iid, void **out)
{
	const char *home = getenv("DDV_HOME");
	*out = NULL;
	if (memcmp(clsid, &CLSID_DDVComInterface2Class, sizeof *clsid) || !home || !*home)
		return REGDB_E_CLASSNOTREG;
	void **vt[] = { info_vt, raw_vt, summary_vt, config_vt };
	const GUID *iids[] = { &IID_IDDVInfo2, &IID_IDDVRawPeriodicInterface2, &IID_IDDVGenSummary2, &IID_IDDVConfig2 };
	struct obj *o = new_obj(4, vt, iids);
	HRESULT hr = QueryInterface(&o->tear[0], iid, out);
	Release(&o->tear[0]);
	return hr;
}

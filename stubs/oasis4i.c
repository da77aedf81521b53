/* STAND-IN for the microscope controller card and its Windows driver oasis4i.dll: not the real driver.
 * It simulates two cards in memory, written from the declarations in src/Oasis.cs only, so that every
 * call runs and returns results computed from what its caller passed. stubs/oasis4i.targets builds it
 * into oasis4i.dll.so beside the calling program.
 * Statuses: 0 success, 1 driver not open, 2 bad argument, 3 outside the limits, 4 file error, 5 timeout.
 * Cards 0 and 1. AxisID: 1 X, 2 Y, 3 Z, 4 F, 5 T, 6 S. Positions of filters, lenses and changers count
 * from 1; DAC channels are 1 to 4; components, controllers by index, filter changers, shutters, lamp
 * channels, apertures, contrast modes and changers count from 0. Positions are in microns. A card has
 * 7 extended status words, 4 DAC and 4 ADC channels, and a predictive map of up to 16 points. */
#include <math.h>
#include <stddef.h>
#include <stdio.h>
#include <string.h>

enum { E_OK, E_NOTOPEN, E_ARG, E_LIMIT, E_FILE, E_TIMEOUT };
enum { NCARD = 2, NAX = 6, NCOMP = 14, NFC = 2, NFIL = 16, NSH = 4, NLENS = 8, NLAMP = 4, NAP = 2,
       NCM = 4, NCHG = 2, NSUB = 2, NCHGPOS = 6, NPTS = 16 };

typedef struct {
    /* settings, put back by OI_SetAxisToDefaults */
    double step, pitch, guard; /* microns per step, mm per revolution, user-limit guard distance */
    int cruise, ramp, sense, type, backlash, method, encon, encac, enctol, encresp;
    /* state */
    double pos, lo, hi, ul, uh, hsw; /* position, travel, user limits, home switch */
    int ulon, uhon, init, home, drive;
} Axis;

typedef struct {
    int n, pos, method, card, axis, conf, cruise, ramp, home;
    double upr, hoff, off[NFIL];
    char name[NFIL][32], desc[NFIL][64];
} Filt;

typedef struct { int ctrl, comp, opt, sub, pos, open; char name[32]; } Chg;

typedef struct {
    Axis ax[NAX];
    int hwmode, afhw, autoopen, extopen, waitcur, multiax, motors, rootflags, syncfield, focjoy[2];
    unsigned ahm; void *root; char portz[64];
    int conf[NCOMP], copen[NCOMP], cinit[NCOMP]; char cname[NCOMP][2][32];
    unsigned short em[4]; unsigned ev[4];
    double pz, porg, prange, pvolt[2]; int porgdac, pdir, focdev, focread, pdac; unsigned short padc[3];
    unsigned short dac[4], sweep[6]; int incdec;
    double pm[6], poff, pts[3][NPTS]; int pvalid, pflag, pauto, pmethod, ppoints;
    Filt fc[NFC]; int selfc;
    double shut[NSH]; int spol[NSH], sax[NSH];
    int nlens, lens, tmethod; double lmag[NLENS], lna[NLENS], upr, loff; char lname[NLENS][32];
    double lamp[NLAMP], ap[NAP]; int lampch, toplens, contrast;
    Chg chg[NCHG];
    double afrange, afstep, afz0, afdz, zfocus; int afspeed, aftol, afmode, afmethod, affine, afdone, afok, nprof;
    unsigned short afthresh;
    int vset[4], vwin[4], dafen; unsigned short cam[2], dc1, dafint; short dafpulse;
    int abortkeys, joyen[3], joysense[3], tben, autosave; unsigned tmo[4], dsp, enc;
    unsigned short joy[6], moved, tbctl; unsigned char out;
} Card;

static Card cards[NCARD];
static int sel, users, inited, lcmd, lret, msgdlg;
static const char *cur = "";
static char ldesc[128];
#define C (&cards[sel])
#define XA C->ax[0]
#define YA C->ax[1]
#define ZA C->ax[2]

static const char *why[] = { "no error", "driver not open", "bad argument", "outside the limits",
                             "file error", "timeout" };
static const char *compname[NCOMP] = { "XY stage", "Z focus", "F axis", "T axis", "S axis", "Piezo",
    "Filter changer", "Shutters", "Turret", "Lamp", "Iris", "Autofocus", "Video", "Joystick" };

/* Records the failure of the current entry for OI_GetLastError and returns its status. */
static int fail(int e)
{
    unsigned h = 0;
    for (const char *s = cur; *s; s++) h = h * 31 + (unsigned char)*s;
    lcmd = h & 0x7FFF; lret = e;
    snprintf(ldesc, sizeof ldesc, "%s: %s", cur, why[e]);
    return e;
}

/* Every entry but the session calls: names itself, fails while the driver is not open, returns 0. */
#define API(name, params, ...) int name params { cur = #name; if (!users) return fail(E_NOTOPEN); \
    __VA_ARGS__; return 0; }
#define U(...) __VA_ARGS__
#define IDX(i, n) if ((unsigned)(i) >= (unsigned)(n)) return fail(E_ARG)
#define CARD(n) IDX(n, NCARD); Card *c = &cards[n]
#define COMP(k) IDX(k, NCOMP)
#define PCT(v) if (!((v) >= 0 && (v) <= 100)) return fail(E_ARG)
#define SG(S, G, T, f) API(S, (T v), C->f = v) API(G, (T *p), *p = C->f)
#define SG2(S, G, T, f) API(S, (T a, T b), C->f[0] = a; C->f[1] = b) API(G, (T *a, T *b), *a = C->f[0]; *b = C->f[1])
#define SG3(S, G, T, f) API(S, (T a, T b, T d), C->f[0] = a; C->f[1] = b; C->f[2] = d) \
    API(G, (T *a, T *b, T *d), *a = C->f[0]; *b = C->f[1]; *d = C->f[2])
/* A setter and getter of lv, an element that the index k picks among n from base on. */
#define ISG(S, G, T, lv, base, n) API(S, (int k, T v), IDX(k - base, n); lv = v) \
    API(G, (int k, T *p), IDX(k - base, n); *p = lv)
/* A text setter and getter of the buffer buf, after the check chk of the index k. */
#define SSG(S, G, chk, buf) API(S, (int k, const char *s), chk; snprintf(buf, sizeof buf, "%s", s)) \
    API(G, (int k, char *s, int n), chk; return put(s, n, buf))

/* Copies text into a caller's buffer of n bytes: at most n-1 characters and a NUL. */
static int put(char *d, int n, const char *s)
{
    if (n < 1) return fail(E_ARG);
    snprintf(d, n, "%s", s);
    return 0;
}

static int putf(char *d, int n, const char *fmt, int v)
{
    char b[64];
    snprintf(b, sizeof b, fmt, v);
    return put(d, n, b);
}

/* Controller ID of controller i of component k. */
static int ctlid(int k, int i) { return k * 10 + i + 1; }

/* Default axis: travel +-half, step size in microns, pitch in mm. */
static Axis defaxis(int i)
{
    static const double d[NAX][3] = { { 50000, 0.1, 2 }, { 37500, 0.1, 2 }, { 5000, 0.02, 0.2 },
        { 5000, 0.05, 0.5 }, { 18000, 1, 1 }, { 10000, 0.5, 1 } };
    Axis a = { .step = d[i][1], .pitch = d[i][2], .cruise = 100, .ramp = 10, .sense = 1, .type = 1,
               .enctol = 10, .encresp = 1, .lo = -d[i][0], .hi = d[i][0], .hsw = -d[i][0] / 2 };
    return a;
}

static double flash(int n, int i) { return defaxis(i).pitch * (1.25 + 0.25 * n); }

/* Puts card n back to its defaults: positions, settings, devices. */
static void reset(int n)
{
    Card *c = &cards[n];
    memset(c, 0, sizeof *c);
    for (int i = 0; i < NAX; i++) c->ax[i] = defaxis(i);
    c->motors = 0x3F;
    for (int k = 0; k < NCOMP; k++) {
        c->conf[k] = ctlid(k, 0);
        for (int i = 0; i < 2; i++) snprintf(c->cname[k][i], 32, "%s controller %d", compname[k], i + 1);
    }
    c->prange = 100; c->pvolt[1] = 10; c->porgdac = 32768; c->pdac = 1; c->padc[1] = 4095; c->padc[2] = 2048;
    c->pm[5] = 1; c->pmethod = 1; c->ppoints = 1;
    for (int f = 0; f < NFC; f++) {
        Filt *p = &c->fc[f];
        p->n = 6; p->pos = 1; p->card = n; p->axis = f ? 0 : 5; p->cruise = 100; p->ramp = 10; p->upr = 360;
        for (int i = 0; i < NFIL; i++) snprintf(p->name[i], 32, "Filter %d", i + 1);
    }
    static const double mag[] = { 4, 10, 20, 40, 60, 100 }, na[] = { 0.1, 0.25, 0.4, 0.65, 0.85, 1.25 };
    c->nlens = 6; c->lens = 1; c->upr = 3600;
    for (int i = 0; i < 6; i++) {
        c->lmag[i] = mag[i]; c->lna[i] = na[i];
        snprintf(c->lname[i], 32, "%gx", mag[i]);
    }
    for (int i = 0; i < NCHG; i++) { c->chg[i].pos = 1; snprintf(c->chg[i].name, 32, "Changer %d", i); }
    c->afrange = 50; c->afstep = 1; c->afspeed = 1; c->aftol = 1; c->affine = 10; c->zfocus = 25;
    c->vwin[1] = 767; c->vwin[3] = 575;
    for (int i = 0; i < 3; i++) c->joyen[i] = c->joysense[i] = 1;
    for (int i = 0; i < 4; i++) c->tmo[i] = 10000;
}

/* Axis by AxisID, or null. */
static Axis *axp(Card *c, int id) { return id >= 1 && id <= NAX ? &c->ax[id - 1] : 0; }
#define AX(c, id) Axis *a = axp(c, id); if (!a) return fail(E_ARG)

static int steps(const Axis *a, double v) { return (int)lround(v / a->step); }
static unsigned maxmove(const Axis *a) { return (unsigned)((a->hi - a->lo) / a->step); }
static double speed(const Axis *a, int cruise) { return cruise * a->pitch / 50; }
static int pick(const Axis *a, double mmps)
{
    long n = lround(mmps * 50 / a->pitch);
    return n < 1 ? 1 : n > 255 ? 255 : (int)n;
}

/* Mask of the axes of c that are driven continuously, and of those at a travel end. */
static int driven(const Card *c)
{
    int m = 0;
    for (int i = 0; i < NAX; i++) m |= (c->ax[i].drive != 0) << i;
    return m;
}

/* Bit 0: the axis stands at its negative travel end; bit 1: at its positive one. */
static int atend(const Axis *a) { return (a->pos <= a->lo) | (a->pos >= a->hi) << 1; }

static int atlimit(const Card *c)
{
    int m = 0;
    for (int i = 0; i < NAX; i++) m |= (atend(&c->ax[i]) != 0) << i;
    return m;
}

static unsigned cstat(const Card *c) { return c->motors | driven(c) << 8 | c->extopen << 16; }

/* Moves the axes of mask m to the targets t (indexed by axis), all or none. */
static int go(Card *c, int m, const double *t)
{
    for (int i = 0; i < NAX; i++) {
        const Axis *a = &c->ax[i];
        if (m >> i & 1 && (t[i] < a->lo || t[i] > a->hi || (a->ulon && t[i] < a->ul) || (a->uhon && t[i] > a->uh)))
            return fail(E_LIMIT);
    }
    for (int i = 0; i < NAX; i++) if (m >> i & 1) c->ax[i].pos = t[i];
    c->moved |= m;
    return 0;
}

/* Steps the axes of mask m by the distances d (turned into targets in place). */
static int step(Card *c, int m, double *d)
{
    for (int i = 0; i < NAX; i++) if (m >> i & 1) d[i] += c->ax[i].pos;
    return go(c, m, d);
}

static int mv(Card *c, int id, double v)
{
    double t[NAX];
    t[id - 1] = v;
    return go(c, 1 << (id - 1), t);
}

static int st(Card *c, int id, double d) { return mv(c, id, c->ax[id - 1].pos + d); }

/* Fails with timeout while an axis of mask m is driven continuously. */
static int waitm(Card *c, int m) { return driven(c) & m ? fail(E_TIMEOUT) : 0; }

static void halt(Card *c, int m)
{
    for (int i = 0; i < NAX; i++) if (m >> i & 1) c->ax[i].drive = 0;
}

/* Redefines the current position as p; the travel, user limits and home switch move with it. */
static void setp(Axis *a, double p)
{
    double d = p - a->pos;
    a->pos = p; a->lo += d; a->hi += d; a->ul += d; a->uh += d; a->hsw += d;
}

/* Sets the travel, which must hold the current position. */
static int travel(Axis *a, double lo, double hi)
{
    if (!(lo <= a->pos && a->pos <= hi)) return fail(E_LIMIT);
    a->lo = lo; a->hi = hi; a->init = 1;
    return 0;
}

static void ulim(Axis *a, double lo, double hi) { a->ul = lo; a->uh = hi; a->ulon = a->uhon = 1; }
static void alarms(const Axis *a, int *n, int *p) { *n = atend(a) & 1; *p = atend(a) >> 1; }
/* The travel end that a limit ID names: negative, positive, or 0 for where the axis stands. */
static double lim(const Axis *a, int id) { return id < 0 ? a->lo : id > 0 ? a->hi : a->pos; }

static unsigned short astat(Card *c, int i)
{
    const Axis *a = &c->ax[i];
    return (a->drive != 0) | atend(a) << 1 | a->home << 3 | a->init << 4 |
           (a->encon != 0) << 5 | (c->motors >> i & 1) << 6;
}

/* Controller index of the controller ID of component k, or -1. */
static int ctlidx(int k, int id)
{
    int i = id - ctlid(k, 0);
    return (unsigned)k < NCOMP && (unsigned)i < 2 ? i : -1;
}

/* Fonctions de base: the session entries work while the driver is closed. */
int OI_Open(void)
{
    if (!inited) for (int i = 0; i < NCARD; i++) reset(i);
    inited = 1; users++;
    return 0;
}
int OI_OpenEx(int r) { return OI_Open(); }
int OI_Close(void) { if (users) users--; return 0; }
int OI_CloseEx(void) { return OI_Close(); }
int OI_GetDriverOpen(int *p) { *p = users > 0; return 0; }
int OI_GetUseCount(int *p) { *p = users; return 0; }
int OI_GetLastError(int *cmd, int *ret, char *d, int n)
{
    *cmd = lcmd; *ret = lret;
    if (n > 0) snprintf(d, n, "%s", ldesc);
    return 0;
}

SG(OI_SetHardwareMode, OI_GetHardwareMode, int, hwmode)
SG(OI_SetAutoFocusHWMode, OI_GetAutoFocusHWMode, int, afhw)
API(OI_GetAFFitted, (int *p), *p = 1)
API(OI_ReadPCBStatus, (unsigned *p), *p = cstat(C))
/* Word 0: the driven and at-limit axis masks; word k: the status word of AxisID k. */
API(OI_ReadPCBStatusEx, (unsigned short *p), p[0] = driven(C) | atlimit(C) << 8;
    for (int i = 0; i < NAX; i++) p[i + 1] = astat(C, i))
API(OI_ReadPCBType, (int *p), *p = 40 + sel)
API(OI_GetCardType, (int n, int *p), IDX(n, NCARD); *p = 40 + n)
API(OI_GetCardAxisCount, (int n, int *p), IDX(n, NCARD); *p = NAX)
API(OI_ReadPCBTemperature, (double *p), *p = 36.5 + 1.5 * sel)
API(OI_Configure, (int k, int id), if (ctlidx(k, id) < 0) return fail(E_ARG); C->conf[k] = id)
API(OI_GetConfiguration, (int k, int *p), COMP(k); *p = C->conf[k])
API(OI_OpenComponent, (int k), COMP(k); C->copen[k] = 1)
API(OI_CloseComponent, (int k), COMP(k); C->copen[k] = 0)
API(OI_GetComponentStatus, (int k, unsigned *p), COMP(k); *p = C->copen[k] | C->cinit[k] << 1 | C->conf[k] << 8)
API(OI_GetComponentName, (int k, char *s, int n), COMP(k); return put(s, n, compname[k]))
API(OI_InitComponent, (int k), COMP(k); C->cinit[k] = 1)
API(OI_GetAvailControllerCount, (int k, int *p), COMP(k); *p = 2)
API(OI_GetControllerName, (int k, int i, char *s, int n, int *id), COMP(k); IDX(i, 2); *id = ctlid(k, i);
    return put(s, n, C->cname[k][i]))
API(OI_SetControllerNameByID, (int k, int id, const char *s), int i = ctlidx(k, id); if (i < 0) return fail(E_ARG);
    snprintf(C->cname[k][i], 32, "%s", s))
API(OI_GetControllerID, (int k, int i, int *p), COMP(k); IDX(i, 2); *p = ctlid(k, i))
API(OI_GetControllerCapabilities, (int k, int id, int *p), int i = ctlidx(k, id); if (i < 0) return fail(E_ARG);
    *p = i ? 0x3 : 0x7)
SG(OI_SetAutoOpenExtDevice, OI_GetAutoOpenExtDevice, int, autoopen)
API(OI_OpenExtDevice, (int r), C->extopen = 1)
SG(OI_SetDefaultWaitCursorEnabled, OI_GetDefaultWaitCursorEnabled, int, waitcur)
API(OI_ResetHardware, (void), reset(sel))
API(OI_GetFlashCheckSum, (unsigned short *p), *p = 0xA5C3 ^ 0x1111 * sel)
API(OI_EnableMotorPower, (int xy, int zf), C->motors = (xy ? 3 : 0) | (zf ? 12 : 0) | (C->motors & 0x30))
API(OI_EnableMotorPowerEx, (unsigned short *p), C->motors = *p & 0x3F)
SG(OI_SetAHMDelay, OI_GetAHMDelay, unsigned, ahm)
API(OI_SetAHMRootUnit, (void *p, int f), C->root = p; C->rootflags = f)
API(OI_CountCards, (int *p), *p = NCARD)
API(OI_SelectCard, (int n), IDX(n, NCARD); sel = n)
API(OI_GetSelectedCard, (int *p), *p = sel)
API(OI_ReadCardStatus, (int n, unsigned *p), CARD(n); *p = cstat(c))
SG(OI_SetMultiAxisMode, OI_GetMultiAxisMode, int, multiax)
API(OI_GetDriverVersion, (char *s, int n), return put(s, n, "4.0.0 stand-in"))
API(OI_ReadPCBID, (char *s, int n), return putf(s, n, "SIM-%04d", 1001 + sel))
API(OI_ReadPCBVersion, (char *s, int n), return putf(s, n, "1.%d", 2 + sel))
API(OI_ReadSerialNum, (int n, char *s, int len), IDX(n, NCARD); return putf(s, len, "SN%06d", 100001 + n))
API(OI_ReadPCBName, (int n, char *s, int len), IDX(n, NCARD); return putf(s, len, "Stand-in card %d", n))
/* Gestion des settings: error reporting. The stand-in shows no dialog; it keeps the flag. */
API(OI_EnableMsgReportDlg, (int b), msgdlg = b)
API(OI_SetPitchFromFlashXYZ, (void), for (int i = 0; i < 3; i++) C->ax[i].pitch = flash(sel, i))
API(OI_FlashReadAxisPitch, (int id, double *p), AX(C, id); *p = flash(sel, id - 1))

/* Axe motorises gestion base. AXF: an AxisID call on the selected card, P its other parameters;
 * EX: the same and its Ex form on card cn. */
#define AXF(N, P, ...) API(N, (int id U P), Card *c = C; AX(c, id); __VA_ARGS__)
#define EX(N, P, ...) AXF(N, P, __VA_ARGS__) API(N##Ex, (int cn, int id U P), CARD(cn); AX(c, id); __VA_ARGS__)
#define AXSG(M, S, G, T, f) M(S, (, T v), a->f = v) M(G, (, T *p), *p = a->f)
API(OI_GetTotalAxisCount, (int *p), *p = NCARD * NAX)
AXF(OI_GetAxisEnabled, (, int *p), *p = c->motors >> (id - 1) & 1)
EX(OI_MoveAxis, (, double v, int w), return mv(c, id, v))
EX(OI_ReadAxis, (, double *p), *p = a->pos)
EX(OI_StepAxis, (, double v, int w), return st(c, id, v))
EX(OI_ReadAxisStatus, (, unsigned short *p), *p = astat(c, id - 1))
EX(OI_DriveAxisContinuous, (, int v), a->drive = v)
EX(OI_WaitForAxisStopped, (), return waitm(c, 1 << (id - 1)))
EX(OI_HaltAxis, (), a->drive = 0)
EX(OI_StepAxisAbs, (, int s, int w), return st(c, id, s * a->step))
AXSG(EX, OI_SetAxisPitch, OI_GetAxisPitch, double, pitch)
AXSG(EX, OI_SetAxisCruise, OI_GetAxisCruise, int, cruise)
AXSG(EX, OI_SetAxisRamp, OI_GetAxisRamp, int, ramp)
AXSG(AXF, OI_SetAxisStepSize, OI_GetAxisStepSize, double, step)
AXSG(AXF, OI_SetAxisBacklash, OI_GetAxisBacklash, int, backlash)
AXSG(AXF, OI_SetAxisType, OI_GetAxisType, int, type)
AXSG(AXF, OI_SetAxisSense, OI_GetAxisSense, int, sense)
AXSG(AXF, OI_SetAxisInitMethod, OI_GetAxisInitMethod, int, method)
AXF(OI_GetAxisRange, (, double *lo, double *hi), *lo = a->lo; *hi = a->hi)
AXF(OI_GetAxisTravel, (, double *lo, double *hi), *lo = a->lo; *hi = a->hi)
AXF(OI_SetAxisTravel, (, double lo, double hi), return travel(a, lo, hi))
AXF(OI_InitAxisByLimits, (, double *lo, double *hi), a->init = 1; *lo = a->lo; *hi = a->hi)
AXF(OI_ReadAxisAtLimit, (, int *n, int *p), alarms(a, n, p))
AXF(OI_ReadAxisMoving, (, int *p), *p = a->drive != 0)
AXF(OI_SetAxisToDefaults, (), Axis d = defaxis(id - 1); memcpy(a, &d, offsetof(Axis, pos)))
/* The ramp table: entry i of ramp entries climbs to the cruise speed. */
AXF(OI_ReadAxisRampValue, (, unsigned short i, unsigned short *iv, unsigned short *ss), IDX(i, a->ramp);
    int v = a->cruise * (i + 1) / a->ramp; *ss = v; *iv = v ? 60000 / v : 0)
AXF(OI_GetAxisMaxMove, (, unsigned *p), *p = maxmove(a))
AXF(OI_GetAxisStepsPerRev, (, unsigned *p), *p = (unsigned)lround(a->pitch * 1000 / a->step))
AXF(OI_LookupAxisSpeed, (, int n, double *p), *p = speed(a, n))
AXF(OI_MoveAxisAbs, (, int s, int w), return mv(c, id, s * a->step))
AXF(OI_ReadAxisAbs, (, int *p), *p = steps(a, a->pos))
AXF(OI_GetAxisRangeAbs, (, int *lo, int *hi), *lo = steps(a, a->lo); *hi = steps(a, a->hi))
/* Homing: the home switch lies a quarter of the travel in; its edges are 50 steps either side. */
AXF(OI_InitAxisToHome, (), int r = mv(c, id, a->hsw); if (r) return r; a->home = 1)
AXF(OI_ReadAxisHome, (, int *f, double *l, double *r), *f = a->home; *l = a->hsw - 50 * a->step;
    *r = a->hsw + 50 * a->step)
AXF(OI_GetAxisHomeInfo, (, double *p), *p = a->pitch * 1000)
AXF(OI_ClearAxisHome, (), a->home = 0)
/* Encoders: fitted on X, Y, Z and F, four counts a motor step. */
AXF(OI_GetAxisEncoderFitted, (, int *p), *p = id <= 4)
AXF(OI_GetAxisEncoderEnabled, (, int *e, int *ac), *e = a->encon; *ac = a->encac)
AXF(OI_SetAxisEncoderEnabled, (, int e, int ac), a->encon = e; a->encac = ac)
AXF(OI_GetAxisEncoderStepSize, (, double *p), *p = a->step / 4)
API(OI_SetEncoderEnabledXY, (int ex, int tx, int ey, int ty), XA.encon = ex; XA.enctol = tx; YA.encon = ey;
    YA.enctol = ty)
API(OI_GetEncoderEnabledXY, (int *ex, int *tx, int *ey, int *ty), *ex = XA.encon; *tx = XA.enctol;
    *ey = YA.encon; *ty = YA.enctol)
API(OI_SetEncoderEnabledZ, (int e, int t), ZA.encon = e; ZA.enctol = t)
API(OI_GetEncoderEnabledZ, (int *e, int *t), *e = ZA.encon; *t = ZA.enctol)
API(OI_SetEncoderModule, (unsigned short pw, unsigned short c1, unsigned v1, unsigned short c2, unsigned v2,
    unsigned short r, unsigned rv, unsigned short r2, unsigned rv2, unsigned short o),
    unsigned short w[] = { pw, c1, c2, o }; unsigned v[] = { v1, v2, rv, rv2 };
    memcpy(C->em, w, sizeof w); memcpy(C->ev, v, sizeof v))
API(OI_ReadEncoderModule, (unsigned short *info, unsigned short *o, unsigned short *pw, unsigned *v1,
    unsigned *v2, unsigned *rv, unsigned *rv2), *info = (C->em[1] != 0) | (C->em[2] != 0) << 1;
    *o = C->em[3]; *pw = C->em[0]; *v1 = C->ev[0]; *v2 = C->ev[1]; *rv = C->ev[2]; *rv2 = C->ev[3])
API(OI_ReadEncoderValues, (double *x, double *y, double *z, double *f), *x = XA.pos; *y = YA.pos;
    *z = ZA.pos; *f = C->ax[3].pos)
API(OI_SetEncoderClosedLoopResponseXYZ, (int x, int y, int z), XA.encresp = x; YA.encresp = y; ZA.encresp = z)
API(OI_GetEncoderClosedLoopResponseXYZ, (int *x, int *y, int *z), *x = XA.encresp; *y = YA.encresp;
    *z = ZA.encresp)

/* Step counts of X, Y, Z and F. */
static void counts(unsigned *x, unsigned *y, unsigned *z, unsigned *f)
{
    *x = steps(&XA, XA.pos); *y = steps(&YA, YA.pos); *z = steps(&ZA, ZA.pos); *f = steps(&C->ax[3], C->ax[3].pos);
}

static double backlash(const Axis *a) { return a->backlash ? 10 * a->step : 0; }

/* Axe XYZ, mouvements: the stand-in has no trigger input, so the triggered move goes at once. */
API(OI_SetPositionXYZ, (double x, double y, double z), setp(&XA, x); setp(&YA, y); setp(&ZA, z))
static int movexyz(double x, double y, double z) { double t[NAX] = { x, y, z }; return go(C, 7, t); }
API(OI_MoveToXYZ, (double x, double y, double z, int w), return movexyz(x, y, z))
API(OI_MoveToXYZ_Auto, (double x, double y, double z, int w), return movexyz(x, y, z))
API(OI_MoveToXYZ_Triggered, (double x, double y, double z, int s, int p), return movexyz(x, y, z))
API(OI_ReadXYZ, (double *x, double *y, double *z), *x = XA.pos; *y = YA.pos; *z = ZA.pos)
API(OI_WaitForStoppedXYZ, (int x, int y, int z), return waitm(C, (x != 0) | (y != 0) << 1 | (z != 0) << 2))
API(OI_DriveContinuousXYZ, (int x, int y, int z), XA.drive = x; YA.drive = y; ZA.drive = z)
API(OI_ReadMaxMoveXYZ, (unsigned *xs, unsigned short *xd, unsigned *ys, unsigned short *yd, unsigned *zs,
    unsigned short *zd), *xs = maxmove(&XA); *xd = XA.ramp; *ys = maxmove(&YA); *yd = YA.ramp;
    *zs = maxmove(&ZA); *zd = ZA.ramp)
AXF(OI_StepAxis_Abs, (, unsigned s, int w), return st(c, id, (int)s * a->step))
API(OI_StepXYZF_Abs, (int x, int y, int z, int f, int w),
    double d[NAX] = { x * XA.step, y * YA.step, z * ZA.step, f * C->ax[3].step }; return step(C, 15, d))
API(OI_ReadXYZF_Abs, (unsigned *x, unsigned *y, unsigned *z, unsigned *f), counts(x, y, z, f))

/* Axe XY */
#define XYSG(S, G, T, f) API(S, (T x, T y), XA.f = x; YA.f = y) API(G, (T *x, T *y), *x = XA.f; *y = YA.f)
XYSG(OI_SetPitchXY, OI_GetPitchXY, double, pitch)
XYSG(OI_SetRampXY, OI_GetRampXY, int, ramp)
XYSG(OI_SetCruiseXY, OI_GetCruiseXY, int, cruise)
XYSG(OI_SetDriveSenseXY, OI_GetDriveSenseXY, int, sense)
XYSG(OI_SetUserLimitGuardDistanceXY, OI_GetUserLimitGuardDistanceXY, double, guard)
API(OI_InitializeXY, (void), XA.init = YA.init = 1)
API(OI_SetPositionXY, (double x, double y), setp(&XA, x); setp(&YA, y))
API(OI_SetOriginXY, (void), setp(&XA, 0); setp(&YA, 0))
API(OI_ReadXY, (double *x, double *y), *x = XA.pos; *y = YA.pos)
API(OI_MoveToXY, (double x, double y, int w), double t[NAX] = { x, y }; return go(C, 3, t))
API(OI_StepXY, (double x, double y, int w), double d[NAX] = { x, y }; return step(C, 3, d))
API(OI_StepX, (double x, int w), return st(C, 1, x))
API(OI_StepY, (double y, int w), return st(C, 2, y))
API(OI_ReadStatusXY, (unsigned short *x, unsigned short *y), *x = astat(C, 0); *y = astat(C, 1))
API(OI_DriveContinuousXY, (int x, int y), XA.drive = x; YA.drive = y)
API(OI_HaltXY, (void), halt(C, 3))
API(OI_SetUserLimitsXY, (double x0, double x1, double y0, double y1), ulim(&XA, x0, x1); ulim(&YA, y0, y1))
API(OI_GetUserLimitsXY, (double *x0, double *x1, double *y0, double *y1), *x0 = XA.ul; *x1 = XA.uh;
    *y0 = YA.ul; *y1 = YA.uh)
API(OI_SetUserLimitsEnabledXY, (int x0, int x1, int y0, int y1), XA.ulon = x0; XA.uhon = x1; YA.ulon = y0;
    YA.uhon = y1)
API(OI_GetUserLimitsEnabledXY, (int *x0, int *x1, int *y0, int *y1), *x0 = XA.ulon; *x1 = XA.uhon;
    *y0 = YA.ulon; *y1 = YA.uhon)
API(OI_DefineUserLimitsXY, (int ex0, double x0, int ex1, double x1, int ey0, double y0, int ey1, double y1),
    XA.ul = x0; XA.uh = x1; YA.ul = y0; YA.uh = y1; XA.ulon = ex0; XA.uhon = ex1; YA.ulon = ey0; YA.uhon = ey1)
API(OI_ClearUserLimitsXY, (void), XA.ulon = XA.uhon = YA.ulon = YA.uhon = 0)
API(OI_ReadLimitAlarmsXY, (int *x0, int *x1, int *y0, int *y1), alarms(&XA, x0, x1); alarms(&YA, y0, y1))
API(OI_GetSpeedXY, (double *x, double *y), *x = speed(&XA, XA.cruise); *y = speed(&YA, YA.cruise))
API(OI_SelectSpeedXY, (double x, double y, int f), XA.cruise = pick(&XA, x); YA.cruise = pick(&YA, y))
API(OI_LookupSpeedXY, (int cx, int cy, double *x, double *y), *x = speed(&XA, cx); *y = speed(&YA, cy))
API(OI_GetFullTravelXY, (double *x0, double *x1, double *y0, double *y1, int *f), *x0 = XA.lo; *x1 = XA.hi;
    *y0 = YA.lo; *y1 = YA.hi; *f = XA.init && YA.init)
API(OI_DriveToLimitsXY, (int x, int y, int w), double t[NAX] = { lim(&XA, x), lim(&YA, y) }; return go(C, 3, t))
API(OI_WaitForStoppedXY, (void), return waitm(C, 3))
API(OI_MoveToXY_Abs, (int x, int y, int w), double t[NAX] = { x * XA.step, y * YA.step };
    return go(C, 3, t))
API(OI_ReadXY_Abs, (int *x, int *y), *x = steps(&XA, XA.pos); *y = steps(&YA, YA.pos))
API(OI_GetBacklashXY, (double *x, double *y), *x = backlash(&XA); *y = backlash(&YA))

/* The calls that Z, F, T and S share, on axis index I; then those of F, T and S, and of Z and F. */
#define NAMED(L, I) \
    API(OI_SetPosition##L, (double v), setp(&C->ax[I], v)) \
    API(OI_SetOrigin##L, (void), setp(&C->ax[I], 0)) \
    API(OI_Read##L, (double *p), *p = C->ax[I].pos) \
    API(OI_MoveTo##L, (double v, int w), return mv(C, I + 1, v)) \
    API(OI_Step##L, (double v, int w), return st(C, I + 1, v)) \
    API(OI_ReadStatus##L, (unsigned short *p), *p = astat(C, I)) \
    SG(OI_SetRamp##L, OI_GetRamp##L, int, ax[I].ramp) \
    SG(OI_SetCruise##L, OI_GetCruise##L, int, ax[I].cruise) \
    SG(OI_SetDriveSense##L, OI_GetDriveSense##L, int, ax[I].sense) \
    SG(OI_SetPitch##L, OI_GetPitch##L, double, ax[I].pitch) \
    API(OI_Halt##L, (void), halt(C, 1 << I)) \
    API(OI_WaitForStopped##L, (void), return waitm(C, 1 << I)) \
    API(OI_ReadRange##L, (double *lo, double *hi), *lo = C->ax[I].lo; *hi = C->ax[I].hi) \
    API(OI_SetUserLimits##L, (double lo, double hi), ulim(&C->ax[I], lo, hi)) \
    API(OI_GetUserLimits##L, (double *lo, double *hi), *lo = C->ax[I].ul; *hi = C->ax[I].uh) \
    API(OI_ClearUserLimits##L, (void), C->ax[I].ulon = C->ax[I].uhon = 0) \
    API(OI_ReadLimitAlarms##L, (int *n, int *p), alarms(&C->ax[I], n, p)) \
    API(OI_GetSpeed##L, (double *p), *p = speed(&C->ax[I], C->ax[I].cruise)) \
    API(OI_SelectSpeed##L, (double v, int f), C->ax[I].cruise = pick(&C->ax[I], v)) \
    API(OI_LookupSpeed##L, (int n, double *p), *p = speed(&C->ax[I], n))
#define NAMED_FTS(L, I) \
    API(OI_Initialize##L, (void), C->ax[I].init = 1) \
    API(OI_Initialize##L##Range, (double lo, double hi), return travel(&C->ax[I], lo, hi)) \
    SG(OI_SetStepSize##L, OI_GetStepSize##L, double, ax[I].step) \
    API(OI_ReadMaxMove##L, (unsigned *s, unsigned short *d), *s = maxmove(&C->ax[I]); *d = C->ax[I].ramp)
#define NAMED_ZF(L, I) \
    API(OI_DriveToLimit##L, (int n, int w), return mv(C, I + 1, lim(&C->ax[I], n))) \
    API(OI_GetUserLimitsEnabled##L, (int *lo, int *hi), *lo = C->ax[I].ulon; *hi = C->ax[I].uhon) \
    API(OI_DriveContinuous##L, (int v), C->ax[I].drive = v)

/* Axe Z */
NAMED(Z, 2)
NAMED_ZF(Z, 2)
API(OI_InitializeZ, (double above, double below), return travel(&ZA, ZA.pos - below, ZA.pos + above))
API(OI_InitializeZLimits, (void), ZA.init = 1)
API(OI_SetUserLimitsEnabledZ, (int lo, int hi), ZA.ulon = lo; ZA.uhon = hi)
API(OI_SetFocusJoystick, (int l, int r), C->focjoy[0] = l; C->focjoy[1] = r)
API(OI_ReadSyncZ, (unsigned short *f, double *z), *f = ++C->syncfield; *z = ZA.pos)
API(OI_SetPortZ, (const char *s), snprintf(C->portz, sizeof C->portz, "%s", s))
API(OI_GetPortZ, (char *s, int n), return put(s, n, C->portz))

/* Axe F, Axe T, Axe S */
NAMED(F, 3) NAMED_FTS(F, 3) NAMED_ZF(F, 3)
NAMED(T, 4) NAMED_FTS(T, 4)
NAMED(S, 5) NAMED_FTS(S, 5)

/* Conversions unites physiques, from each axis's own step size. */
#define CONV(L, I) \
    API(OI_MicronsToAbsolute##L, (double v, unsigned *p), *p = steps(&C->ax[I], v)) \
    API(OI_MicronsToSteps##L, (double v, int *p), *p = steps(&C->ax[I], v)) \
    API(OI_AbsoluteToMicrons##L, (unsigned v, double *p), *p = (int)v * C->ax[I].step) \
    API(OI_StepsToMicrons##L, (int v, double *p), *p = v * C->ax[I].step)
CONV(X, 0) CONV(Y, 1) CONV(Z, 2) CONV(F, 3)
API(OI_ReadCounters, (unsigned *x, unsigned *y, unsigned *z, unsigned *f), counts(x, y, z, f))
API(OI_ReadCountersEx, (unsigned *d, unsigned *e), *d = C->dsp; *e = C->enc)
API(OI_SetCountersEx, (unsigned *d, unsigned *e), C->dsp = *d; C->enc = *e)

/* Piezzo: its position runs over 0 to the range from its travel start; the origin shifts what is read. */
static int piezook(const Card *c, double z) { return z + c->porg >= 0 && z + c->porg <= c->prange; }
#define DACCH(n) IDX((n) - 1, 4)
API(OI_IsPiezoFitted, (int *p), *p = 1)
API(OI_SetPiezoZ, (double z), if (!piezook(C, z)) return fail(E_LIMIT); C->pz = z + C->porg)
API(OI_ReadPiezoZ, (double *p), *p = C->pz - C->porg)
API(OI_SetPiezoOrigin, (void), C->porg = C->pz)
API(OI_SetPiezoRange, (double r), if (r < C->pz) return fail(E_LIMIT); C->prange = r)
API(OI_GetPiezoRange, (double *p), *p = C->prange)
API(OI_GetPiezoLimits, (double *lo, double *hi), *lo = -C->porg; *hi = C->prange - C->porg)
SG(OI_SetPiezoOriginDac, OI_GetPeizoOriginDac, int, porgdac)
SG2(OI_SetPiezoVoltageRange, OI_GetPiezoVoltageRange, double, pvolt)
API(OI_InitPiezo, (int b), C->pz = C->porg = 0)
SG(OI_SetPiezoDirection, OI_GetPiezoDirection, int, pdir)
API(OI_SweepPiezo, (unsigned short m, unsigned short d, double s, double f, unsigned short n),
    if (!piezook(C, s) || !piezook(C, f)) return fail(E_LIMIT); C->pz = f + C->porg)
API(OI_SelectActiveFocusDevice, (int n), IDX(n, 2); C->focdev = n)
API(OI_GetActiveFocusDevice, (int *p), *p = C->focdev)
SG(OI_SetFocusReadMode, OI_GetFocusReadMode, int, focread)
SG3(OI_SetPiezoADCSettings, OI_GetPiezoADCSettings, unsigned short, padc)
API(OI_SetPiezoDacChannel, (int n), DACCH(n); C->pdac = n)
API(OI_GetPiezoDacChannel, (int *p), *p = C->pdac)

/* Dacs and General Former signal triggering: ADC channel i is wired to DAC channel i. */
API(OI_SetDAC, (unsigned short l1, unsigned short v1, unsigned short l2, unsigned short v2, unsigned short l3,
    unsigned short v3, unsigned short l4, unsigned short v4), unsigned short l[] = { l1, l2, l3, l4 },
    v[] = { v1, v2, v3, v4 }; for (int i = 0; i < 4; i++) if (l[i]) C->dac[i] = v[i])
API(OI_ReadDAC, (unsigned short *p), memcpy(p, C->dac, sizeof C->dac))
API(OI_ReadADCValues, (unsigned short *p), memcpy(p, C->dac, sizeof C->dac))
API(OI_SweepDAC, (unsigned short ch, unsigned short m, unsigned short d, unsigned short s, unsigned short f,
    unsigned short n), DACCH(ch); C->dac[ch - 1] = f)
/* sweep: enabled, slices, channel, trigger signal, trigger delay, timer */
API(OI_SetDACSweep, (unsigned short sl, unsigned short ch, int inc, unsigned short tr, unsigned short dl,
    unsigned short tm), DACCH(ch); unsigned short w[] = { C->sweep[0], sl, ch, tr, dl, tm };
    memcpy(C->sweep, w, sizeof w); C->incdec = inc)
API(OI_GetDACSweep, (unsigned short *en, unsigned short *sl, unsigned short *ch, int *inc, unsigned short *tr,
    unsigned short *dl, unsigned short *dc, unsigned short *tm), const unsigned short *w = C->sweep;
    *en = w[0]; *sl = w[1]; *ch = w[2]; *inc = C->incdec; *tr = w[3]; *dl = *dc = w[4]; *tm = w[5])
API(OI_StartDACSweep, (int b), C->sweep[0] = b != 0)

/* Predictive functions: the map is the plane through the point (x1, y1, z1) whose normal is (a, b, c). */
static double predict(const Card *c, double x, double y)
{
    const double *m = c->pm;
    return m[2] - (m[3] * (x - m[0]) + m[4] * (y - m[1])) / m[5] + c->poff;
}

static void anchor(Card *c, double x, double y, double z) { c->pm[0] = x; c->pm[1] = y; c->pm[2] = z; c->pvalid = 1; }

/* Fits the least-squares plane through n points, anchored at their mean; fails on points that fix no plane. */
static int fit(Card *c, int n, const double *x, const double *y, const double *z)
{
    double m[6] = { 0, 0, 0, 0, 0, -1 }, sxx = 0, sxy = 0, syy = 0, sxz = 0, syz = 0;
    for (int i = 0; i < n; i++) { m[0] += x[i]; m[1] += y[i]; m[2] += z[i]; }
    for (int j = 0; j < 3; j++) m[j] /= n;
    for (int i = 0; i < n; i++) {
        double u = x[i] - m[0], v = y[i] - m[1], w = z[i] - m[2];
        sxx += u * u; sxy += u * v; syy += v * v; sxz += u * w; syz += v * w;
    }
    double det = sxx * syy - sxy * sxy;
    if (!(det > 1e-9 * sxx * syy)) return fail(E_ARG);
    m[3] = (sxz * syy - syz * sxy) / det; m[4] = (syz * sxx - sxz * sxy) / det;
    memcpy(c->pm, m, sizeof m); c->pvalid = 1;
    return 0;
}

static const char *pmname[] = { "Plane through one point", "Plane through several points" };
API(OI_SetPredictiveZ, (double *x, double *y, double *z), return fit(C, 3, x, y, z))
API(OI_GetPredictiveZ, (double x, double y, double *z, int *s), *z = predict(C, x, y); *s = C->pvalid)
SG(OI_SetPredictiveFlag, OI_GetPredictiveFlag, int, pflag)
API(OI_SetAutoPredictiveZ, (int b), C->pauto = b)
API(OI_GetAutoPredictiveZ, (int *e, int *v, double *z), *e = C->pauto; *v = C->pvalid;
    *z = predict(C, XA.pos, YA.pos))
API(OI_SetAutoPredictiveZParams, (double x, double y, double z, double a, double b, double c),
    if (c == 0) return fail(E_ARG); double m[] = { x, y, z, a, b, c }; memcpy(C->pm, m, sizeof m); C->pvalid = 1)
API(OI_GetAutoPredictiveZParams, (int *e, int *v, double *x, double *y, double *z, double *a, double *b,
    double *c), const double *m = C->pm; *e = C->pauto; *v = C->pvalid; *x = m[0]; *y = m[1]; *z = m[2];
    *a = m[3]; *b = m[4]; *c = m[5])
API(OI_InvalidatePredictiveZ, (void), C->pvalid = 0)
API(OI_UpdatePredictiveZ, (int o), anchor(C, XA.pos, YA.pos, ZA.pos))
SG(OI_SetPredictiveZOffset, OI_GetPredictiveZOffset, double, poff)
/* Method 1 anchors the plane at the first point; method 2 fits it through all the points. */
API(OI_SetMultiPredictiveZ, (int m, int n, double *x, double *y, double *z), IDX(m - 1, 2); IDX(n - 1, NPTS);
    if (m == 1) anchor(C, *x, *y, *z); else { int e = fit(C, n, x, y, z); if (e) return e; }
    const double *v[] = { x, y, z }; for (int j = 0; j < 3; j++) memcpy(C->pts[j], v[j], n * sizeof *x);
    C->pmethod = m; C->ppoints = n)
API(OI_GetMultiPredictiveZ, (int *m, int *n, double *x, double *y, double *z), *m = C->pmethod;
    *n = C->ppoints; double *v[] = { x, y, z }; for (int j = 0; j < 3; j++) memcpy(v[j], C->pts[j], *n * sizeof *x))
/* Two domains halve the XY travel along its diagonal; the first is the triangle a, b, c. */
API(OI_GetPredictiveZDomains, (int *n, double *ax, double *ay, double *bx, double *by, double *cx, double *cy),
    *n = 2; *ax = XA.lo; *ay = YA.lo; *bx = XA.hi; *by = YA.lo; *cx = XA.lo; *cy = YA.hi)
API(OI_GetCoincDomain, (double x, double y, int *p), double u = (x - XA.lo) / (XA.hi - XA.lo),
    v = (y - YA.lo) / (YA.hi - YA.lo); if (!(u >= 0 && u <= 1 && v >= 0 && v <= 1)) return fail(E_LIMIT);
    *p = u + v > 1)
API(OI_GetPredictiveZMethodCount, (int *p), *p = 2)
API(OI_GetPredictiveZMethodInfo, (int i, int *id, char *s, int n), IDX(i, 2); *id = i + 1;
    return put(s, n, pmname[i]))

/* Filter Changer motorises: the calls without nChanger act on the selected changer; positions from 1. */
#define FC (&C->fc[C->selfc])
#define FPOS(k) IDX((k) - 1, FC->n)
#define FCSG(S, G, f) ISG(S, G, int, C->fc[k].f, 0, NFC)
API(OI_SetFilterCount, (int n), IDX(n - 1, NFIL); FC->n = n; if (FC->pos > n) FC->pos = n)
API(OI_GetFilterCount, (int *p), *p = FC->n)
API(OI_DeleteFilter, (int k), FPOS(k); Filt *f = FC; int m = f->n - k;
    memmove(f->name[k - 1], f->name[k], m * sizeof f->name[0]); memmove(f->desc[k - 1], f->desc[k], m * sizeof f->desc[0]);
    memmove(&f->off[k - 1], &f->off[k], m * sizeof f->off[0]); f->n--; if (f->pos > f->n) f->pos = f->n)
API(OI_MoveToFilter, (int k, int w), FPOS(k); FC->pos = k)
API(OI_GetFilterPosition, (int *p), *p = FC->pos)
API(OI_SetFilterLocation, (int k), FPOS(k); FC->pos = k)
API(OI_WaitForStoppedFilter, (void), )
API(OI_InitFilterChanger, (int m, double u), FC->method = m; FC->upr = u; FC->pos = 1; FC->home = 1)
SG(OI_SetFilterHomeOffset, OI_GetFilterHomeOffset, double, fc[C->selfc].hoff)
SSG(OI_SetFilterName, OI_GetFilterName, FPOS(k), FC->name[k - 1])
SSG(OI_SetFilterDescription, OI_GetFilterDescription, FPOS(k), FC->desc[k - 1])
ISG(OI_SetFilterOffset, OI_GetFilterOffset, double, FC->off[k - 1], 1, FC->n)
/* The home switch sits at the home offset, a hundredth of a revolution wide. */
API(OI_ReadFilterHomeInfo, (int *f, double *l, double *r), *f = FC->home; *l = FC->hoff - FC->upr / 200;
    *r = FC->hoff + FC->upr / 200)
API(OI_ClearFilterHomeInfo, (void), FC->home = 0)
API(OI_ReadFilterChangerInfo, (double *u, double *s), *u = FC->upr; *s = FC->upr / FC->n)
API(OI_SelectFilterChanger, (int k), IDX(k, NFC); C->selfc = k)
API(OI_GetFilterChanger, (int *p), *p = C->selfc)
API(OI_GetFilterChangerCount, (int *p), *p = NFC)
API(OI_GetFilterChangerInfo, (int k, int *n, int *id), IDX(k, NFC); *n = C->fc[k].card; *id = C->fc[k].axis)
API(OI_SetFilterChangerInfo, (int k, int n, int id), IDX(k, NFC); IDX(n, NCARD); IDX(id, NAX + 1);
    C->fc[k].card = n; C->fc[k].axis = id)
/* A changer is detected once it has an axis. */
API(OI_IsFilterChangerDetected, (int k, int *p), IDX(k, NFC); *p = C->fc[k].axis != 0)
FCSG(OI_SetFilterChangerConfig, OI_GetFilterChangerConfig, conf)
FCSG(OI_SetFilterChangerCruise, OI_GetFilterChangerCruise, cruise)
FCSG(OI_SetFilterChangerRamp, OI_GetFilterChangerRamp, ramp)

/* Shutters: each keeps its percent open; open is 100, closed 0. lpbShutters of OI_SetShutterEx is the
 * mask of the shutters to set, lpwValues their states, a bit a shutter. */
static void shutters(Card *c, int states, int mask)
{
    for (int i = 0; i < NSH; i++) if (mask >> i & 1) c->shut[i] = (states >> i & 1) * 100.0;
}
#define PERCENT(S, G) API(S, (int k, double v), IDX(k, NSH); PCT(v); C->shut[k] = v) \
    API(G, (int k, double *p), IDX(k, NSH); *p = C->shut[k])
API(OI_SetShutter, (int v, int k), IDX(k, NSH); IDX(v, 2); C->shut[k] = v * 100.0)
API(OI_GetShutter, (int *p, int k), IDX(k, NSH); *p = C->shut[k] > 0)
API(OI_SetShutterMulti, (int s, int m), shutters(C, s, m))
API(OI_GetShutterMulti, (int *p), *p = 0; for (int i = 0; i < NSH; i++) *p |= (C->shut[i] > 0) << i)
API(OI_SetShutterEx, (int *m, unsigned short *s), shutters(C, *s, *m))
ISG(OI_SetShutterPolarity, OI_GetShutterPolarity, int, C->spol[k], 0, NSH)
API(OI_IsShutterMoving, (int k, int *p), IDX(k, NSH); *p = 0)
API(OI_WaitForShutter, (int k), IDX(k, NSH))
PERCENT(OI_SetShutterPosition, OI_GetShutterPosition)
PERCENT(OI_SetShutterOpenPercent, OI_GetShutterOpenPercent)
API(OI_InitShutter, (int k), IDX(k, NSH); C->shut[k] = 0)
API(OI_SetShutterAxis, (int k, int id), IDX(k, NSH); if (!axp(C, id)) return fail(E_ARG); C->sax[k] = id)

/* Objectifs parti micro turret: lens positions from 1 to the lens count. */
#define LPOS(k) IDX((k) - 1, C->nlens)
API(OI_SelectLensByMag, (double m, int *f), *f = 0; for (int i = 0; i < C->nlens && !*f; i++)
    if (C->lmag[i] == m) { C->lens = i + 1; *f = 1; })
API(OI_HaltTurret, (void), )
API(OI_GetLensCount, (int *p), *p = C->nlens)
API(OI_SetLensCount, (int n), IDX(n - 1, NLENS); C->nlens = n; if (C->lens > n) C->lens = n)
API(OI_GetLensPos, (int *p), *p = C->lens)
API(OI_MoveToLens, (int k), LPOS(k); C->lens = k)
API(OI_GetLensMicroStepPos, (int k, int *p), LPOS(k); *p = (int)lround(C->loff + (k - 1) * C->upr / C->nlens))
ISG(OI_SetLensMag, OI_GetLensMag, double, C->lmag[k - 1], 1, C->nlens)
ISG(OI_SetLensNA, OI_GetLensNA, double, C->lna[k - 1], 1, C->nlens)
SSG(OI_SetLensName, OI_GetLensName, LPOS(k), C->lname[k - 1])
API(OI_InitTurret, (int m, int n, double u, double o), IDX(n - 1, NLENS); C->tmethod = m; C->nlens = n;
    C->upr = u; C->loff = o; C->lens = 1)

/* Lumiere: levels in percent; OI_SetLampIntensity acts on the selected channel. */
static int lamp(Card *c, int k, double v) { IDX(k, NLAMP); PCT(v); c->lamp[k] = v; return 0; }
API(OI_SetLamp, (int k, double v), return lamp(C, k, v))
API(OI_GetLamp, (int k, double *p), IDX(k, NLAMP); *p = C->lamp[k])
API(OI_SetLampChannel, (int k), IDX(k, NLAMP); C->lampch = k)
API(OI_GetLampChannel, (int *p), *p = C->lampch)
API(OI_SetLampIntensity, (double v), return lamp(C, C->lampch, v))
API(OI_GetLampIntensity, (double *p), *p = C->lamp[C->lampch])
SG(OI_SetTopLens, OI_GetTopLens, int, toplens)

/* Iris, contrast modes and changers (positions 1 to NCHGPOS, components of a changer from 0). */
static const char *cmname[NCM] = { "Brightfield", "Darkfield", "Phase contrast", "DIC" };
static const char *subname[NSUB] = { "Turret", "Slider" };
#define CHG(k) IDX(k, NCHG); Chg *g = &C->chg[k]
ISG(OI_SetAperture, OI_GetAperture, double, C->ap[k], 0, NAP)
API(OI_GetContrastModeCount, (int *p), *p = NCM)
API(OI_GetContrastMode, (int *p), *p = C->contrast)
API(OI_SetContrastMode, (int m, int w), IDX(m, NCM); C->contrast = m)
API(OI_GetContrastModeName, (int m, char *s, int n), IDX(m, NCM); return put(s, n, cmname[m]))
API(OI_ChangerGetCount, (int *p), *p = NCHG)
API(OI_ChangerSetController, (int k, int c), CHG(k); g->ctrl = c)
API(OI_ChangerConfigure, (int k, int c, int m, int o), CHG(k); g->ctrl = c; g->comp = m; g->opt = o)
API(OI_ChangerGetConfiguration, (int k, int *c, int *m, int *o), CHG(k); *c = g->ctrl; *m = g->comp; *o = g->opt)
SSG(OI_ChangerSetName, OI_ChangerGetName, CHG(k), g->name)
API(OI_ChangerIsConfigured, (int k, int *p), CHG(k); *p = g->ctrl != 0)
API(OI_ChangerGetType, (int k, int *p), IDX(k, NCHG); *p = k + 1)
API(OI_ChangerGetComponentCount, (int k, int *p), IDX(k, NCHG); *p = NSUB)
API(OI_ChangerGetComponentName, (int k, int m, char *s, int n), IDX(k, NCHG); IDX(m, NSUB); return put(s, n, subname[m]))
API(OI_ChangerSelectComponent, (int k, int m), CHG(k); IDX(m, NSUB); g->sub = m)
API(OI_ChangerGetSelectedComponent, (int k, int *p), CHG(k); *p = g->sub)
API(OI_ChangerIsComponentAvailable, (int k, int m, int *p), IDX(k, NCHG); *p = (unsigned)m < NSUB)
API(OI_ChangerGetPositionName, (int k, int m, char *s, int n), IDX(k, NCHG); IDX(m - 1, NCHGPOS);
    return putf(s, n, "Position %d", m))
API(OI_ChangerGetPositionCount, (int k, int *p), IDX(k, NCHG); *p = NCHGPOS)
API(OI_ChangerGetPositionRange, (int k, int *lo, int *hi), IDX(k, NCHG); *lo = 1; *hi = NCHGPOS)
API(OI_ChangerMoveTo, (int k, int m, int w), CHG(k); IDX(m - 1, NCHGPOS); g->pos = m)
API(OI_ChangerReadPosition, (int k, int *p), CHG(k); *p = g->pos)
API(OI_ChangerIsMoving, (int k, int *p), IDX(k, NCHG); *p = 0)
API(OI_ChangerInit, (int k), CHG(k); g->pos = 1)
API(OI_ChangerOpen, (int k), CHG(k); g->open = 1)

/* AutoFocus Video. The sample is in focus at zfocus: the focus score, 0 to 1000, peaks there. */
static double score(const Card *c, double z) { double d = (z - c->zfocus) / 10; return 1000 / (1 + d * d); }

/* Samples Z every step over range around the current Z, within the travel, and leaves Z at the best
 * score; the search succeeds when that best lies inside the range and reaches the threshold. */
static int autofocus(Card *c, double range, double step)
{
    Axis *a = &c->ax[2];
    if (!(step > 0 && range >= 0 && range / step < 100000)) return fail(E_ARG);
    double lo = fmax(a->pos - range / 2, a->lo), hi = fmin(a->pos + range / 2, a->hi);
    int n = (int)((hi - lo) / step + 1e-9) + 1, b = 0;
    for (int i = 1; i < n; i++) if (score(c, lo + i * step) > score(c, lo + b * step)) b = i;
    a->pos = lo + b * step; c->moved |= 4;
    c->afz0 = lo; c->afdz = step; c->nprof = n; c->afdone = 1;
    c->afok = b > 0 && b < n - 1 && score(c, a->pos) >= c->afthresh;
    return 0;
}

/* Video measurement over the window (mode 0) or the whole 768 x 576 frame (mode 1), scaled by the score. */
static int video(Card *c, int mode, unsigned *area, unsigned short *chord, unsigned short *grad)
{
    IDX(mode, 2);
    const int *w = c->vwin;
    double s = score(c, c->ax[2].pos) / 1000, dx = mode ? 768 : w[1] - w[0] + 1, dy = mode ? 576 : w[3] - w[2] + 1;
    *area = (unsigned)(dx * dy * s); *chord = (unsigned short)(dx * s); *grad = (unsigned short)(255 * s);
    return 0;
}

API(OI_SetAutoFocus, (double r, int s, int t), C->afrange = r; C->afspeed = s; C->aftol = t)
API(OI_GetAutoFocus, (double *r, int *s, int *t), *r = C->afrange; *s = C->afspeed; *t = C->aftol)
API(OI_SetAutoFocusEx, (double r, int s, int t, double st), C->afrange = r; C->afspeed = s; C->aftol = t;
    C->afstep = st)
API(OI_GetAutoFocusEx, (double *r, int *s, int *t, double *st), *r = C->afrange; *s = C->afspeed;
    *t = C->aftol; *st = C->afstep)
API(OI_AutoFocus, (void), return autofocus(C, C->afrange, C->afstep))
API(OI_AutoFocusEx, (double r, int s, int t), return autofocus(C, r, C->afstep))
API(OI_AutoFocus_Step, (double r, int s, int t, double st), return autofocus(C, r, st))
API(OI_AutoFocus_Fine, (double r, int n, double st), return autofocus(C, fmin(r, (n - 1) * st), st))
SG(OI_SetAutoFocusThreshold, OI_GetAutoFocusThreshold, unsigned short, afthresh)
SG(OI_SetAutoFocusMode, OI_GetAutoFocusMode, int, afmode)
SG(OI_SetAutoFocusMethod, OI_GetAutoFocusMethod, int, afmethod)
SG(OI_SetFineFocusSamples, OI_GetFineFocusSamples, int, affine)
API(OI_ReadFocusScore, (double *p), *p = score(C, ZA.pos))
API(OI_ReadFocusScoreEx, (double *p, double *z), *p = score(C, ZA.pos); *z = ZA.pos)
/* Up to n samples of the last search, the Z of its first, and the count of its samples. */
API(OI_ReadFocusProfile, (double *p, double *z, int n, int *k), IDX(0, n);
    for (int i = 0; i < n && i < C->nprof; i++) p[i] = score(C, C->afz0 + i * C->afdz); *z = C->afz0; *k = C->nprof)
API(OI_RequestAutoFocusStatus, (unsigned short *f, unsigned short *s, unsigned short *n), *f = C->afdone;
    *s = C->afok; *n = C->nprof)
API(OI_RequestFocusStatus, (unsigned short *p), *p = C->afdone | C->afok << 1)
API(OI_WaitForAutoFocus, (void), )
API(OI_SetVideoSettings, (int a, int b, int c, int d), int v[] = { a, b, c, d }; memcpy(C->vset, v, sizeof v))
API(OI_GetVideoSettings, (int *a, int *b, int *c, int *d), *a = C->vset[0]; *b = C->vset[1]; *c = C->vset[2];
    *d = C->vset[3])
API(OI_ReadVideoData, (unsigned short *st, unsigned *a, unsigned short *c, unsigned short *g), *st = 1;
    video(C, 0, a, c, g))
API(OI_ReadVideoResults, (int m, unsigned *a, unsigned short *c), unsigned short g; return video(C, m, a, c, &g))
API(OI_ReadVideoResultsEx, (int m, unsigned *a, unsigned short *c, unsigned short *g), return video(C, m, a, c, g))
#define VIDEO(m, r) unsigned a; unsigned short ch, g; int e = video(C, m, &a, &ch, &g); if (e) return e; *r = a
API(OI_ReadVideoResultsXYZF, (int m, double *r, double *p), VIDEO(m, r); *p = XA.pos)
API(OI_ReadVideoResultsZ, (int m, double *r, double *z), VIDEO(m, r); *z = ZA.pos)
API(OI_ReadVideoResultsXY, (int m, double *r, double *x, double *y), VIDEO(m, r); *x = XA.pos; *y = YA.pos)
API(OI_IsVideoDetected, (int *p), *p = 1)
API(OI_SetVideoWindow, (int x0, int x1, int y0, int y1), if (x0 < 0 || x0 > x1 || x1 > 767 || y0 < 0 || y0 > y1 ||
    y1 > 575) return fail(E_ARG); int v[] = { x0, x1, y0, y1 }; memcpy(C->vwin, v, sizeof v))
API(OI_GetVideoWindow, (int *x0, int *x1, int *y0, int *y1), *x0 = C->vwin[0]; *x1 = C->vwin[1];
    *y0 = C->vwin[2]; *y1 = C->vwin[3])
SG2(OI_SetCameraSyncMode, OI_GetCameraSyncMode, unsigned short, cam)
API(OI_SetDC1Registers, (unsigned short *p), C->dc1 = *p)
API(OI_GetDC1Registers, (unsigned short *p), *p = C->dc1)
API(OI_SetDigitalAutofocus, (int e, unsigned short i, short p), C->dafen = e; C->dafint = i; C->dafpulse = p)
API(OI_GetDigitalAutofocus, (int *e, unsigned short *i, short *p), *e = C->dafen; *i = C->dafint; *p = C->dafpulse)

/* Stops and timeouts, joystick and trackball. The trackball status has a bit for each axis moved since
 * it was cleared. */
API(OI_HaltAllAxes, (void), halt(C, 0x3F))
API(OI_EmergencyStopAll, (void), halt(C, 0x3F))
SG(OI_SetDefaultAbortKeys, OI_GetDefaultAbortKeys, int, abortkeys)
SG(OI_SetVideoTimeout, OI_GetVideoTimeout, unsigned, tmo[0])
SG(OI_SetAutoFocusTimeout, OI_GetAutoFocusTimeout, unsigned, tmo[1])
SG(OI_SetMoveTimeout, OI_GetMoveTimeout, unsigned, tmo[2])
SG(OI_SetFilterTimeout, OI_GetFilterTimeout, unsigned, tmo[3])
SG3(OI_SetJoystickEnabled, OI_GetJoystickEnabled, int, joyen)
SG3(OI_SetJoystickSense, OI_GetJoystickSense, int, joysense)
API(OI_ReadTrackballStatus, (unsigned short *p), *p = C->moved)
API(OI_ClearTrackballStatus, (unsigned short m), C->moved &= ~m)
SG(OI_SetTrackballControl, OI_GetTrackballControl, unsigned short, tbctl)
SG(OI_SetTrackballEnabled, OI_GetTrackballEnabled, int, tben)
API(OI_SetJoystickSettings, (unsigned short z, unsigned short *js, unsigned short *ds, unsigned short mp,
    unsigned short *jb, unsigned short *sm), unsigned short v[] = { z, *js, *ds, mp, *jb, *sm };
    memcpy(C->joy, v, sizeof v))
API(OI_GetJoystickSettings, (unsigned short *z, unsigned short *js, unsigned short *ds, unsigned short *mp,
    unsigned short *jb, unsigned short *sm), const unsigned short *v = C->joy; *z = v[0]; *js = v[1];
    *ds = v[2]; *mp = v[3]; *jb = v[4]; *sm = v[5])

/* Gestion des settings: plain text, a line "key value..." for each setting, saved and loaded whole or for
 * one component; types d double, i int, u unsigned, h unsigned short. */
typedef struct { const char *key; unsigned short off; char type, n; signed char comp; } Field;
#define FA(f, t) { #f, offsetof(Axis, f), t, 1, 0 }
#define FF(f, t, n) { #f, offsetof(Filt, f), t, n, 6 }
#define FC_(f, t, n, k) { #f, offsetof(Card, f), t, n, k }
static const Field axfield[] = { FA(step, 'd'), FA(pitch, 'd'), FA(guard, 'd'), FA(cruise, 'i'), FA(ramp, 'i'),
    FA(sense, 'i'), FA(type, 'i'), FA(backlash, 'i'), FA(method, 'i'), FA(encon, 'i'), FA(encac, 'i'),
    FA(enctol, 'i'), FA(encresp, 'i'), FA(lo, 'd'), FA(hi, 'd'), FA(ul, 'd'), FA(uh, 'd'), FA(ulon, 'i'),
    FA(uhon, 'i') };
static const Field fcfield[] = { FF(n, 'i', 1), FF(method, 'i', 1), FF(card, 'i', 1), FF(axis, 'i', 1),
    FF(conf, 'i', 1), FF(cruise, 'i', 1), FF(ramp, 'i', 1), FF(upr, 'd', 1), FF(hoff, 'd', 1), FF(off, 'd', NFIL) };
static const Field cardfield[] = { FC_(hwmode, 'i', 1, -1), FC_(afhw, 'i', 1, -1), FC_(autoopen, 'i', 1, -1),
    FC_(waitcur, 'i', 1, -1), FC_(multiax, 'i', 1, -1), FC_(ahm, 'u', 1, -1), FC_(tmo, 'u', 4, -1),
    FC_(abortkeys, 'i', 1, -1), FC_(autosave, 'i', 1, -1), FC_(conf, 'i', NCOMP, -1),
    FC_(prange, 'd', 1, 5), FC_(pvolt, 'd', 2, 5), FC_(porgdac, 'i', 1, 5), FC_(pdir, 'i', 1, 5),
    FC_(focdev, 'i', 1, 5), FC_(focread, 'i', 1, 5), FC_(pdac, 'i', 1, 5), FC_(padc, 'h', 3, 5),
    FC_(spol, 'i', NSH, 7), FC_(sax, 'i', NSH, 7), FC_(nlens, 'i', 1, 8), FC_(tmethod, 'i', 1, 8),
    FC_(lmag, 'd', NLENS, 8), FC_(lna, 'd', NLENS, 8), FC_(upr, 'd', 1, 8), FC_(loff, 'd', 1, 8),
    FC_(lamp, 'd', NLAMP, 9), FC_(lampch, 'i', 1, 9), FC_(toplens, 'i', 1, 9), FC_(ap, 'd', NAP, 10),
    FC_(contrast, 'i', 1, 10), FC_(afrange, 'd', 1, 11), FC_(afstep, 'd', 1, 11), FC_(afspeed, 'i', 1, 11),
    FC_(aftol, 'i', 1, 11), FC_(afmode, 'i', 1, 11), FC_(afmethod, 'i', 1, 11), FC_(affine, 'i', 1, 11),
    FC_(afthresh, 'h', 1, 11), FC_(vset, 'i', 4, 12), FC_(vwin, 'i', 4, 12), FC_(cam, 'h', 2, 12),
    FC_(dc1, 'h', 1, 12), FC_(joyen, 'i', 3, 13), FC_(joysense, 'i', 3, 13), FC_(joy, 'h', 6, 13),
    FC_(tbctl, 'h', 1, 13), FC_(tben, 'i', 1, 13), FC_(focjoy, 'i', 2, 13) };
#define COUNT(a) (int)(sizeof a / sizeof *a)
static const char axname[] = "XYZFTS";
static const int axcomp[NAX] = { 0, 0, 1, 2, 3, 4 };

/* Setting k of card c: its key, its field, its component and its address; null past the last. */
static char *setting(Card *c, int k, char *key, const Field **f, int *comp)
{
    int na = NAX * COUNT(axfield), nf = NFC * COUNT(fcfield);
    if (k < na) {
        *f = &axfield[k % COUNT(axfield)]; *comp = axcomp[k / COUNT(axfield)];
        sprintf(key, "%c.%s", axname[k / COUNT(axfield)], (*f)->key);
        return (char *)&c->ax[k / COUNT(axfield)] + (*f)->off;
    }
    if (k < na + nf) {
        k -= na; *f = &fcfield[k % COUNT(fcfield)]; *comp = 6;
        sprintf(key, "filter%d.%s", k / COUNT(fcfield), (*f)->key);
        return (char *)&c->fc[k / COUNT(fcfield)] + (*f)->off;
    }
    k -= na + nf;
    if (k >= COUNT(cardfield)) return 0;
    *f = &cardfield[k]; *comp = (*f)->comp; strcpy(key, (*f)->key);
    return (char *)c + (*f)->off;
}

/* Saves the settings of the selected card, or of its component comp (-1 for all). */
static int save(const char *file, int comp)
{
    FILE *o = fopen(file, "w");
    if (!o) return fail(E_FILE);
    char key[48], *p;
    const Field *f;
    for (int k = 0, fc; (p = setting(C, k, key, &f, &fc)); k++) {
        if (comp >= 0 && fc != comp) continue;
        fputs(key, o);
        for (int i = 0; i < f->n; i++)
            switch (f->type) {
            case 'd': fprintf(o, " %.17g", ((double *)p)[i]); break;
            case 'i': fprintf(o, " %d", ((int *)p)[i]); break;
            case 'u': fprintf(o, " %u", ((unsigned *)p)[i]); break;
            default: fprintf(o, " %hu", ((unsigned short *)p)[i]);
            }
        fputc('\n', o);
    }
    return fclose(o) ? fail(E_FILE) : 0;
}

/* Loads what a file holds of the settings of the selected card, or of its component comp (-1 for all);
 * an unreadable value fails with nothing changed. */
static int load(const char *file, int comp)
{
    FILE *in = fopen(file, "r");
    if (!in) return fail(E_FILE);
    static Card t;
    char line[1024], name[48], key[48], *p;
    const Field *f;
    int bad = 0;
    t = *C;
    while (!bad && fgets(line, sizeof line, in)) {
        int used = 0;
        if (sscanf(line, "%47s%n", name, &used) != 1) continue;
        for (int k = 0, fc; (p = setting(&t, k, key, &f, &fc)); k++) {
            if (strcmp(key, name) || (comp >= 0 && fc != comp)) continue;
            const char *s = line + used;
            int size = f->type == 'd' ? 8 : f->type == 'h' ? 2 : 4;
            const char *fmt = f->type == 'd' ? "%lf%n" : f->type == 'i' ? "%d%n" : f->type == 'u' ? "%u%n" : "%hu%n";
            for (int i = 0, m = 0; i < f->n && !bad; i++, s += m) bad = sscanf(s, fmt, p + i * size, &m) != 1;
            break;
        }
    }
    fclose(in);
    if (bad) return fail(E_FILE);
    *C = t;
    return 0;
}

/* Positions files: a line "axis position" for each axis; loading moves the axes there, all or none. */
static int savepos(const char *file)
{
    FILE *o = fopen(file, "w");
    if (!o) return fail(E_FILE);
    for (int i = 0; i < NAX; i++) fprintf(o, "%c %.17g\n", axname[i], C->ax[i].pos);
    return fclose(o) ? fail(E_FILE) : 0;
}

static int loadpos(const char *file)
{
    FILE *in = fopen(file, "r");
    if (!in) return fail(E_FILE);
    char line[128], a;
    double t[NAX], v;
    int m = 0;
    while (fgets(line, sizeof line, in))
        if (sscanf(line, " %c %lf", &a, &v) == 2 && a && strchr(axname, a)) {
            int i = (int)(strchr(axname, a) - axname);
            t[i] = v; m |= 1 << i;
        }
    fclose(in);
    return go(C, m, t);
}

API(OI_SaveSettings, (const char *f), return save(f, -1))
API(OI_LoadSettings, (const char *f), return load(f, -1))
API(OI_SaveSettingsEx, (const char *f, int k), COMP(k); return save(f, k))
API(OI_LoadSettingsEx, (const char *f, int k), COMP(k); return load(f, k))
API(OI_SavePositions, (const char *f), return savepos(f))
API(OI_LoadPositions, (const char *f), return loadpos(f))
SG(OI_SetAutoSaveEnabled, OI_GetAutoSaveEnabled, int, autosave)

/* Digital I/O: the inputs are wired back to the outputs. */
API(OI_WriteIO, (unsigned char v), C->out = v)
API(OI_ReadIO, (unsigned char *p), *p = C->out)
API(OI_ReadInputPorts, (unsigned char *p), *p = C->out)
API(OI_ReadInputPortsEx, (int n, unsigned short *p), CARD(n); *p = c->out)

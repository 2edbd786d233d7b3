/* Stand-in for the five Windows kernel32 time functions that Solnotec's TimeZoneInfo calls
   (GetTimeZoneInformation, FileTimeToSystemTime, SystemTimeToFileTime, SystemTimeToTzSpecificLocalTime,
   TzSpecificLocalTimeToSystemTime), with Windows' structures and rules: biases in minutes west of UTC,
   transition dates as "n-th (5: last) weekday of the month" when their year is 0, FILETIME in 100 ns
   ticks since 1601. The machine's zone comes from the C library (localtime, tm_gmtoff) and the
   transitions of the current year. Solnotec.dll.config maps the DllImports here. */
#include <errno.h>
#include <stdint.h>
#include <string.h>
#include <time.h>

typedef struct { uint16_t year, month, dayOfWeek, day, hour, minute, second, ms; } SYSTEMTIME;
typedef struct {
	int32_t bias; uint16_t stdName[32]; SYSTEMTIME stdDate; int32_t stdBias;
	uint16_t dstName[32]; SYSTEMTIME dstDate; int32_t dstBias;
} TIME_ZONE_INFORMATION;

#define TICKS_PER_MIN 600000000LL

static int fail(void) { errno = 87; /* ERROR_INVALID_PARAMETER */ return 0; }

/* Days since 1601-01-01 (a Monday). */
static int64_t days(int64_t y, int m, int d)
{
	y -= m <= 2;
	int64_t era = (y >= 0 ? y : y - 399) / 400, yoe = y - era * 400;
	int64_t doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1, doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
	return era * 146097 + doe - 719468 + 134774;
}

static int days_in_month(int y, int m)
{
	static const int n[] = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
	return m == 2 && y % 4 == 0 && (y % 100 != 0 || y % 400 == 0) ? 29 : n[m - 1];
}

/* Minutes since 1601 of a SYSTEMTIME's date and time (seconds kept apart by the callers). */
static int64_t minutes(const SYSTEMTIME *t) { return days(t->year, t->month, t->day) * 1440 + t->hour * 60 + t->minute; }

static int valid(const SYSTEMTIME *t)
{
	return t->year >= 1601 && t->year <= 30827 && t->month >= 1 && t->month <= 12 && t->day >= 1 &&
		t->day <= days_in_month(t->year, t->month) && t->hour < 24 && t->minute < 60 && t->second < 60 && t->ms < 1000;
}

int FileTimeToSystemTime(const int64_t *ft, SYSTEMTIME *st)
{
	if (*ft < 0) return fail();
	int64_t d = *ft / (1440 * TICKS_PER_MIN), r = *ft % (1440 * TICKS_PER_MIN);
	/* Civil date from days since 1970 (d - 134774). */
	int64_t z = d - 134774 + 719468, era = (z >= 0 ? z : z - 146096) / 146097, doe = z - era * 146097;
	int64_t yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365, doy = doe - (365 * yoe + yoe / 4 - yoe / 100), mp = (5 * doy + 2) / 153;
	int m = mp < 10 ? mp + 3 : mp - 9;
	st->year = yoe + era * 400 + (m <= 2); st->month = m; st->day = doy - (153 * mp + 2) / 5 + 1;
	st->dayOfWeek = (d + 1) % 7;
	st->hour = r / (60 * TICKS_PER_MIN); st->minute = r / TICKS_PER_MIN % 60;
	st->second = r / 10000000 % 60; st->ms = r / 10000 % 1000;
	return 1;
}

int SystemTimeToFileTime(const SYSTEMTIME *st, int64_t *ft)
{
	if (!valid(st)) return fail();
	*ft = minutes(st) * TICKS_PER_MIN + st->second * 10000000LL + st->ms * 10000LL;
	return 1;
}

/* A zone's transition in a given year, in minutes since 1601 of the wall clock it happens at. */
static int64_t transition(const SYSTEMTIME *rule, int year)
{
	SYSTEMTIME t = *rule;
	t.year = year;
	if (rule->year == 0) {
		int first = (days(year, t.month, 1) + 1) % 7;
		int day = (t.dayOfWeek - first + 7) % 7 + 1 + (rule->day - 1) * 7;
		while (day > days_in_month(year, t.month)) day -= 7;
		t.day = day;
	}
	return minutes(&t);
}

/* Whether the zone keeps daylight time at time t (minutes since 1601), read as UTC or as local time. */
static int in_daylight(const TIME_ZONE_INFORMATION *z, int64_t t, int year, int utc)
{
	if (z->stdDate.month == 0 || z->dstDate.month == 0) return 0;
	int64_t on = transition(&z->dstDate, year), off = transition(&z->stdDate, year);
	if (utc) { on += z->bias + z->stdBias; off += z->bias + z->dstBias; }
	return on < off ? t >= on && t < off : t < off || t >= on;
}

static int convert(const TIME_ZONE_INFORMATION *z, const SYSTEMTIME *in, SYSTEMTIME *out, int toLocal)
{
	if (!valid(in)) return fail();
	int64_t t = minutes(in);
	int32_t bias = z->bias + (in_daylight(z, t, in->year, toLocal) ? z->dstBias : z->stdBias);
	int64_t ft = ((t + (toLocal ? -bias : bias)) * 60 + in->second) * 10000000LL + in->ms * 10000LL;
	return FileTimeToSystemTime(&ft, out);
}

int GetTimeZoneInformation(TIME_ZONE_INFORMATION *z);

int SystemTimeToTzSpecificLocalTime(const TIME_ZONE_INFORMATION *z, const SYSTEMTIME *utc, SYSTEMTIME *local)
{
	TIME_ZONE_INFORMATION here;
	if (!z) { GetTimeZoneInformation(&here); z = &here; }
	return convert(z, utc, local, 1);
}

int TzSpecificLocalTimeToSystemTime(const TIME_ZONE_INFORMATION *z, const SYSTEMTIME *local, SYSTEMTIME *utc)
{
	TIME_ZONE_INFORMATION here;
	if (!z) { GetTimeZoneInformation(&here); z = &here; }
	return convert(z, local, utc, 0);
}

/* The rule of a transition at UTC second t: the wall clock just before it, as "n-th weekday of the month". */
static void rule(time_t t, SYSTEMTIME *r)
{
	struct tm tm;
	time_t before = t - 1;
	localtime_r(&before, &tm);
	time_t wall = t + tm.tm_gmtoff;
	gmtime_r(&wall, &tm);
	r->year = 0; r->month = tm.tm_mon + 1; r->dayOfWeek = tm.tm_wday;
	r->day = tm.tm_mday + 7 > days_in_month(tm.tm_year + 1900, tm.tm_mon + 1) ? 5 : (tm.tm_mday - 1) / 7 + 1;
	r->hour = tm.tm_hour; r->minute = tm.tm_min; r->second = tm.tm_sec; r->ms = 0;
}

static void name(uint16_t *to, const char *from)
{
	for (int i = 0; i < 31 && from && from[i]; i++) to[i] = (unsigned char)from[i];
}

int GetTimeZoneInformation(TIME_ZONE_INFORMATION *z)
{
	memset(z, 0, sizeof *z);
	tzset();
	time_t now = time(NULL), t, found[2] = { 0, 0 };
	struct tm tm, prev;
	localtime_r(&now, &tm);
	int isdst = tm.tm_isdst > 0;
	long stdOff = tm.tm_isdst > 0 ? 0 : tm.tm_gmtoff, dstOff = 0;
	struct tm jan = { .tm_year = tm.tm_year, .tm_mday = 1, .tm_isdst = -1 };
	time_t start = mktime(&jan);
	localtime_r(&start, &prev);
	/* Hour by hour through the year, then to the second around each change of daylight time. */
	for (t = start + 3600; t < start + 367 * 86400L; t += 3600) {
		localtime_r(&t, &tm);
		if (tm.tm_year != jan.tm_year) break;
		if ((tm.tm_isdst > 0) != (prev.tm_isdst > 0)) {
			time_t lo = t - 3600, hi = t;
			while (hi - lo > 1) {
				time_t mid = lo + (hi - lo) / 2;
				struct tm m;
				localtime_r(&mid, &m);
				if ((m.tm_isdst > 0) == (prev.tm_isdst > 0)) lo = mid; else hi = mid;
			}
			found[tm.tm_isdst > 0 ? 0 : 1] = hi;
		}
		if (tm.tm_isdst > 0) dstOff = tm.tm_gmtoff; else stdOff = tm.tm_gmtoff;
		prev = tm;
	}
	z->bias = -stdOff / 60;
	name(z->stdName, tzname[0]);
	if (found[0] && found[1]) {
		name(z->dstName, tzname[1]);
		z->dstBias = -(dstOff - stdOff) / 60;
		rule(found[0], &z->dstDate);
		rule(found[1], &z->stdDate);
		return isdst ? 2 : 1; /* TIME_ZONE_ID_DAYLIGHT, TIME_ZONE_ID_STANDARD */
	}
	return 0; /* TIME_ZONE_ID_UNKNOWN */
}

/* Stand-in for the native optimizer library: the environment functions.
 *
 * What it does: environments (a NULL handle means one process-wide default environment),
 * response classes and code descriptions (a table generated from enum rescode in
 * src/Enums.RescodeToVariabletype.cs), version and build information, the intro text, the four
 * output streams (linked to a callback and/or a file), the licence settings (stored and
 * accepted) and the batch optimize entry point.
 *
 * What it does not do: it never optimizes and it has no licence. Its licence server always
 * refuses: checkoutlicense, expirylicenses and optimizebatch answer err_license_server (1015)
 * and say so in one line on the log stream, whatever key, path, code, setting, date or
 * environment variable is given. */
#define _XOPEN_SOURCE 700
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include "stub.h"

#define STUB_VERSION_MAJOR     12
#define STUB_VERSION_MINOR     0
#define STUB_VERSION_REVISION  0
#define STUB_ENV_MAGIC         0x456e7653u  /* "EnvS" */
#define STUB_LICCODE_LEN       21            /* Env.putlicensecode checks 21 entries */
#define STUB_STRBUF            1024          /* caller buffers for out strings */

/* ------------------------------------------------------------------------------------------ */
/* Environment object                                                                          */

typedef struct {
  uint32_t magic;
  stub_stream streams[STUB_NUM_STREAMS];
  int has_liccode;
  int32_t liccode[STUB_LICCODE_LEN];
  char *licpath;
  int32_t licwait;
  int32_t licdebug;
  FILE *memlog;          /* the usrmemlog file given to makeenv, if any */
  int64_t memlog_allocs;
  int64_t memlog_frees;
} stub_env;

/* The process-wide default environment: what a NULL env handle stands for. */
static stub_env default_env = { STUB_ENV_MAGIC, {{0, 0, 0}}, 0, {0}, 0, 0, 0, 0, 0, 0 };

/* One recursive lock guards every stream link, unlink and write, so that an unlink waits for
 * a message that is being delivered (the managed side frees the callback handle right after
 * unlinking), and a callback that logs again from the same thread does not dead-lock. */
static pthread_mutex_t stream_lock;
static pthread_once_t stream_lock_once = PTHREAD_ONCE_INIT;

static void stream_lock_init(void) {
  pthread_mutexattr_t attr;
  pthread_mutexattr_init(&attr);
  pthread_mutexattr_settype(&attr, PTHREAD_MUTEX_RECURSIVE);
  pthread_mutex_init(&stream_lock, &attr);
  pthread_mutexattr_destroy(&attr);
}

static void lock_streams(void) {
  pthread_once(&stream_lock_once, stream_lock_init);
  pthread_mutex_lock(&stream_lock);
}

static void unlock_streams(void) { pthread_mutex_unlock(&stream_lock); }

/* NULL -> default env; a handle that is not an env made by makeenv -> NULL. */
static stub_env *resolve_env(void *env) {
  stub_env *e;
  if (env == NULL) return &default_env;
  e = (stub_env *)env;
  return e->magic == STUB_ENV_MAGIC ? e : NULL;
}

static char *dup_string(const char *s) {
  size_t len;
  char *d;
  if (s == NULL) return NULL;
  len = strlen(s);
  d = (char *)malloc(len + 1);
  if (d != NULL) memcpy(d, s, len + 1);
  return d;
}

/* Copies s into a caller buffer of STUB_STRBUF bytes, truncating (at a UTF-8 boundary). */
static void copy_out(char *dst, const char *s) {
  size_t len = strlen(s);
  if (len > STUB_STRBUF - 1) {
    len = STUB_STRBUF - 1;
    while (len > 0 && (((unsigned char)s[len]) & 0xC0) == 0x80) --len;
  }
  memcpy(dst, s, len);
  dst[len] = '\0';
}

/* ------------------------------------------------------------------------------------------ */
/* Streams (shared with stubs/task.c through stub.h)                                           */

int stub_stream_write(stub_stream *s, const char *msg) {
  int received = 0;
  if (s == NULL || msg == NULL) return 0;
  lock_streams();
  if (s->func != NULL) {
    s->func(s->handle, msg);
    received = 1;
  }
  if (s->file != NULL) {
    fputs(msg, s->file);
    fflush(s->file);
    received = 1;
  }
  unlock_streams();
  return received;
}

void stub_env_log(void *env, int which, const char *msg) {
  stub_env *e = resolve_env(env);
  if (e == NULL) e = &default_env;
  if (which < 0 || which >= STUB_NUM_STREAMS || msg == NULL) return;
  stub_stream_write(&e->streams[which], msg);
}

/* printf-style line to an env stream. */
#ifdef __GNUC__
__attribute__((format(printf, 3, 4)))
#endif
static void env_logf(stub_env *e, int which, const char *fmt, ...) {
  char buf[2048];
  va_list ap;
  va_start(ap, fmt);
  vsnprintf(buf, sizeof buf, fmt, ap);
  va_end(ap);
  stub_env_log(e, which, buf);
}

/* ------------------------------------------------------------------------------------------ */
/* Native buffers handed to the caller (freed with MSK_XX_freeenv), counted in the memory log. */

__attribute__((visibility("hidden")))
void *stub_env_alloc(void *env, size_t bytes, const char *what) {
  stub_env *e = resolve_env(env);
  void *p = malloc(bytes > 0 ? bytes : 1);
  if (e != NULL && e->memlog != NULL) {
    lock_streams();
    e->memlog_allocs++;
    fprintf(e->memlog, "alloc %s: %lu bytes at %p%s\n", what ? what : "buffer",
            (unsigned long)bytes, p, p ? "" : " (failed)");
    fflush(e->memlog);
    unlock_streams();
  }
  return p;
}

/* ------------------------------------------------------------------------------------------ */
/* Code descriptions                                                                           */

typedef struct {
  int32_t code;
  const char *symname;
  const char *desc;
} stub_codedesc;

/* Generated from enum rescode in src/Enums.RescodeToVariabletype.cs (566 codes): value, symbolic name, description. */
static const stub_codedesc codedesc_table[] = {
  { 0, "MSK_RES_OK",
    "Success: no error occurred." },
  { 40, "MSK_RES_WRN_SIM_PRECISION_BOOSTING_IS_UNVAILABLE",
    "Warning: simplex precision boosting is unvailable. Some names have the spelling \"unvailable\"; keep it, since callers refer to the member names as written." },
  { 50, "MSK_RES_WRN_OPEN_PARAM_FILE",
    "Warning: open parameter file." },
  { 51, "MSK_RES_WRN_LARGE_BOUND",
    "Warning: large bound." },
  { 52, "MSK_RES_WRN_LARGE_LO_BOUND",
    "Warning: large lower bound." },
  { 53, "MSK_RES_WRN_LARGE_UP_BOUND",
    "Warning: large upper bound." },
  { 54, "MSK_RES_WRN_LARGE_CON_FX",
    "Warning: large constraint fixed." },
  { 57, "MSK_RES_WRN_LARGE_CJ",
    "Warning: large c entry." },
  { 62, "MSK_RES_WRN_LARGE_AIJ",
    "Warning: large A entry." },
  { 63, "MSK_RES_WRN_ZERO_AIJ",
    "Warning: zero A entry." },
  { 65, "MSK_RES_WRN_NAME_MAX_LEN",
    "Warning: name maximum len." },
  { 66, "MSK_RES_WRN_SPAR_MAX_LEN",
    "Warning: string parameter maximum len." },
  { 70, "MSK_RES_WRN_MPS_SPLIT_RHS_VECTOR",
    "Warning: MPS split right-hand side vector." },
  { 71, "MSK_RES_WRN_MPS_SPLIT_RAN_VECTOR",
    "Warning: MPS split range vector." },
  { 72, "MSK_RES_WRN_MPS_SPLIT_BOU_VECTOR",
    "Warning: MPS split bound vector." },
  { 80, "MSK_RES_WRN_LP_OLD_QUAD_FORMAT",
    "Warning: LP old quad format." },
  { 85, "MSK_RES_WRN_LP_DROP_VARIABLE",
    "Warning: LP drop variable." },
  { 200, "MSK_RES_WRN_NZ_IN_UPR_TRI",
    "Warning: nonzero in upper triangle." },
  { 201, "MSK_RES_WRN_DROPPED_NZ_QOBJ",
    "Warning: dropped nonzero quadratic objective." },
  { 250, "MSK_RES_WRN_IGNORE_INTEGER",
    "Warning: ignore integer." },
  { 270, "MSK_RES_WRN_MIO_INFEASIBLE_FINAL",
    "Warning: mixed-integer optimizer infeasible final." },
  { 300, "MSK_RES_WRN_SOL_FILTER",
    "Warning: solution filter." },
  { 350, "MSK_RES_WRN_UNDEF_SOL_FILE_NAME",
    "Warning: undefined solution file name." },
  { 351, "MSK_RES_WRN_SOL_FILE_IGNORED_CON",
    "Warning: solution file ignored constraint." },
  { 352, "MSK_RES_WRN_SOL_FILE_IGNORED_VAR",
    "Warning: solution file ignored variable." },
  { 400, "MSK_RES_WRN_TOO_FEW_BASIS_VARS",
    "Warning: too few basis variables." },
  { 405, "MSK_RES_WRN_TOO_MANY_BASIS_VARS",
    "Warning: too many basis variables." },
  { 500, "MSK_RES_WRN_LICENSE_EXPIRE",
    "Warning: license expire." },
  { 501, "MSK_RES_WRN_LICENSE_SERVER",
    "Warning: license server." },
  { 502, "MSK_RES_WRN_EMPTY_NAME",
    "Warning: empty name." },
  { 503, "MSK_RES_WRN_USING_GENERIC_NAMES",
    "Warning: using generic names." },
  { 504, "MSK_RES_WRN_INVALID_MPS_NAME",
    "Warning: invalid MPS name." },
  { 505, "MSK_RES_WRN_INVALID_MPS_OBJ_NAME",
    "Warning: invalid MPS objective name." },
  { 509, "MSK_RES_WRN_LICENSE_FEATURE_EXPIRE",
    "Warning: license feature expire." },
  { 510, "MSK_RES_WRN_PARAM_NAME_DOU",
    "Warning: parameter name double." },
  { 511, "MSK_RES_WRN_PARAM_NAME_INT",
    "Warning: parameter name integer." },
  { 512, "MSK_RES_WRN_PARAM_NAME_STR",
    "Warning: parameter name string." },
  { 515, "MSK_RES_WRN_PARAM_STR_VALUE",
    "Warning: parameter string value." },
  { 516, "MSK_RES_WRN_PARAM_IGNORED_CMIO",
    "Warning: parameter ignored cmio." },
  { 705, "MSK_RES_WRN_ZEROS_IN_SPARSE_ROW",
    "Warning: zeros in sparse row." },
  { 710, "MSK_RES_WRN_ZEROS_IN_SPARSE_COL",
    "Warning: zeros in sparse col." },
  { 800, "MSK_RES_WRN_INCOMPLETE_LINEAR_DEPENDENCY_CHECK",
    "Warning: incomplete linear dependency check." },
  { 801, "MSK_RES_WRN_ELIMINATOR_SPACE",
    "Warning: eliminator space." },
  { 802, "MSK_RES_WRN_PRESOLVE_OUTOFSPACE",
    "Warning: presolve outofspace." },
  { 803, "MSK_RES_WRN_PRESOLVE_PRIMAL_PERTURBATIONS",
    "Warning: presolve primal perturbations." },
  { 830, "MSK_RES_WRN_WRITE_CHANGED_NAMES",
    "Warning: write changed names." },
  { 831, "MSK_RES_WRN_WRITE_DISCARDED_CFIX",
    "Warning: write discarded objective constant." },
  { 850, "MSK_RES_WRN_DUPLICATE_CONSTRAINT_NAMES",
    "Warning: duplicate constraint names." },
  { 851, "MSK_RES_WRN_DUPLICATE_VARIABLE_NAMES",
    "Warning: duplicate variable names." },
  { 852, "MSK_RES_WRN_DUPLICATE_BARVARIABLE_NAMES",
    "Warning: duplicate barvariable names." },
  { 853, "MSK_RES_WRN_DUPLICATE_CONE_NAMES",
    "Warning: duplicate cone names." },
  { 900, "MSK_RES_WRN_ANA_LARGE_BOUNDS",
    "Warning: analyzer large bounds." },
  { 901, "MSK_RES_WRN_ANA_C_ZERO",
    "Warning: analyzer c zero." },
  { 902, "MSK_RES_WRN_ANA_EMPTY_COLS",
    "Warning: analyzer empty cols." },
  { 903, "MSK_RES_WRN_ANA_CLOSE_BOUNDS",
    "Warning: analyzer close bounds." },
  { 904, "MSK_RES_WRN_ANA_ALMOST_INT_BOUNDS",
    "Warning: analyzer almost integer bounds." },
  { 930, "MSK_RES_WRN_NO_INFEASIBILITY_REPORT_WHEN_MATRIX_VARIABLES",
    "Warning: no infeasibility report when matrix variables." },
  { 940, "MSK_RES_WRN_GETDUAL_IGNORES_INTEGRALITY",
    "Warning: dual ignores integrality." },
  { 950, "MSK_RES_WRN_NO_DUALIZER",
    "Warning: no dualizer." },
  { 960, "MSK_RES_WRN_SYM_MAT_LARGE",
    "Warning: symmetric matrix large." },
  { 970, "MSK_RES_WRN_MODIFIED_DOUBLE_PARAMETER",
    "Warning: modified double parameter." },
  { 980, "MSK_RES_WRN_LARGE_FIJ",
    "Warning: large F entry." },
  { 981, "MSK_RES_WRN_PTF_UNKNOWN_SECTION",
    "Warning: PTF unknown section." },
  { 1000, "MSK_RES_ERR_LICENSE",
    "Error: license." },
  { 1001, "MSK_RES_ERR_LICENSE_EXPIRED",
    "Error: license expired." },
  { 1002, "MSK_RES_ERR_LICENSE_VERSION",
    "Error: license version." },
  { 1003, "MSK_RES_ERR_LICENSE_OLD_SERVER_VERSION",
    "Error: license old server version." },
  { 1005, "MSK_RES_ERR_SIZE_LICENSE",
    "Error: size license." },
  { 1006, "MSK_RES_ERR_PROB_LICENSE",
    "Error: problem license." },
  { 1007, "MSK_RES_ERR_FILE_LICENSE",
    "Error: file license." },
  { 1008, "MSK_RES_ERR_MISSING_LICENSE_FILE",
    "Error: missing license file." },
  { 1010, "MSK_RES_ERR_SIZE_LICENSE_CON",
    "Error: size license constraint." },
  { 1011, "MSK_RES_ERR_SIZE_LICENSE_VAR",
    "Error: size license variable." },
  { 1012, "MSK_RES_ERR_SIZE_LICENSE_INTVAR",
    "Error: size license integer variable." },
  { 1013, "MSK_RES_ERR_OPTIMIZER_LICENSE",
    "Error: optimizer license." },
  { 1014, "MSK_RES_ERR_FLEXLM",
    "Error: licence manager." },
  { 1015, "MSK_RES_ERR_LICENSE_SERVER",
    "Error: license server." },
  { 1016, "MSK_RES_ERR_LICENSE_MAX",
    "Error: license maximum." },
  { 1017, "MSK_RES_ERR_LICENSE_MOSEKLM_DAEMON",
    "Error: license licence manager daemon." },
  { 1018, "MSK_RES_ERR_LICENSE_FEATURE",
    "Error: license feature." },
  { 1019, "MSK_RES_ERR_PLATFORM_NOT_LICENSED",
    "Error: platform not licensed." },
  { 1020, "MSK_RES_ERR_LICENSE_CANNOT_ALLOCATE",
    "Error: license cannot allocate." },
  { 1021, "MSK_RES_ERR_LICENSE_CANNOT_CONNECT",
    "Error: license cannot connect." },
  { 1025, "MSK_RES_ERR_LICENSE_INVALID_HOSTID",
    "Error: license invalid host id." },
  { 1026, "MSK_RES_ERR_LICENSE_SERVER_VERSION",
    "Error: license server version." },
  { 1027, "MSK_RES_ERR_LICENSE_NO_SERVER_SUPPORT",
    "Error: license no server support." },
  { 1028, "MSK_RES_ERR_LICENSE_NO_SERVER_LINE",
    "Error: license no server line." },
  { 1035, "MSK_RES_ERR_OLDER_DLL",
    "Error: older library." },
  { 1036, "MSK_RES_ERR_NEWER_DLL",
    "Error: newer library." },
  { 1040, "MSK_RES_ERR_LINK_FILE_DLL",
    "Error: link file library." },
  { 1045, "MSK_RES_ERR_THREAD_MUTEX_INIT",
    "Error: thread mutex init." },
  { 1046, "MSK_RES_ERR_THREAD_MUTEX_LOCK",
    "Error: thread mutex lock." },
  { 1047, "MSK_RES_ERR_THREAD_MUTEX_UNLOCK",
    "Error: thread mutex unlock." },
  { 1048, "MSK_RES_ERR_THREAD_CREATE",
    "Error: thread create." },
  { 1049, "MSK_RES_ERR_THREAD_COND_INIT",
    "Error: thread cond init." },
  { 1050, "MSK_RES_ERR_UNKNOWN",
    "Error: unknown." },
  { 1051, "MSK_RES_ERR_SPACE",
    "Error: space." },
  { 1052, "MSK_RES_ERR_FILE_OPEN",
    "Error: file open." },
  { 1053, "MSK_RES_ERR_FILE_READ",
    "Error: file read." },
  { 1054, "MSK_RES_ERR_FILE_WRITE",
    "Error: file write." },
  { 1055, "MSK_RES_ERR_DATA_FILE_EXT",
    "Error: data file ext." },
  { 1056, "MSK_RES_ERR_INVALID_FILE_NAME",
    "Error: invalid file name." },
  { 1057, "MSK_RES_ERR_INVALID_SOL_FILE_NAME",
    "Error: invalid solution file name." },
  { 1059, "MSK_RES_ERR_END_OF_FILE",
    "Error: end of file." },
  { 1060, "MSK_RES_ERR_NULL_ENV",
    "Error: null env." },
  { 1061, "MSK_RES_ERR_NULL_TASK",
    "Error: null task." },
  { 1062, "MSK_RES_ERR_INVALID_STREAM",
    "Error: invalid stream." },
  { 1063, "MSK_RES_ERR_NO_INIT_ENV",
    "Error: no init env." },
  { 1064, "MSK_RES_ERR_INVALID_TASK",
    "Error: invalid task." },
  { 1065, "MSK_RES_ERR_NULL_POINTER",
    "Error: null pointer." },
  { 1066, "MSK_RES_ERR_LIVING_TASKS",
    "Error: living tasks." },
  { 1067, "MSK_RES_ERR_READ_GZIP",
    "Error: read gzip." },
  { 1068, "MSK_RES_ERR_READ_ZSTD",
    "Error: read zstd." },
  { 1069, "MSK_RES_ERR_READ_ASYNC",
    "Error: read asynchronous." },
  { 1070, "MSK_RES_ERR_BLANK_NAME",
    "Error: blank name." },
  { 1071, "MSK_RES_ERR_DUP_NAME",
    "Error: dup name." },
  { 1072, "MSK_RES_ERR_FORMAT_STRING",
    "Error: format string." },
  { 1073, "MSK_RES_ERR_SPARSITY_SPECIFICATION",
    "Error: sparsity specification." },
  { 1074, "MSK_RES_ERR_MISMATCHING_DIMENSION",
    "Error: mismatching dimension." },
  { 1075, "MSK_RES_ERR_INVALID_OBJ_NAME",
    "Error: invalid objective name." },
  { 1076, "MSK_RES_ERR_INVALID_CON_NAME",
    "Error: invalid constraint name." },
  { 1077, "MSK_RES_ERR_INVALID_VAR_NAME",
    "Error: invalid variable name." },
  { 1078, "MSK_RES_ERR_INVALID_CONE_NAME",
    "Error: invalid cone name." },
  { 1079, "MSK_RES_ERR_INVALID_BARVAR_NAME",
    "Error: invalid barvar name." },
  { 1080, "MSK_RES_ERR_SPACE_LEAKING",
    "Error: space leaking." },
  { 1081, "MSK_RES_ERR_SPACE_NO_INFO",
    "Error: space no info." },
  { 1082, "MSK_RES_ERR_DIMENSION_SPECIFICATION",
    "Error: dimension specification." },
  { 1083, "MSK_RES_ERR_AXIS_NAME_SPECIFICATION",
    "Error: axis name specification." },
  { 1089, "MSK_RES_ERR_READ_PREMATURE_EOF",
    "Error: read premature end of file." },
  { 1090, "MSK_RES_ERR_READ_FORMAT",
    "Error: read format." },
  { 1091, "MSK_RES_ERR_WRITE_LP_INVALID_VAR_NAMES",
    "Error: write LP invalid variable names." },
  { 1092, "MSK_RES_ERR_WRITE_LP_DUPLICATE_VAR_NAMES",
    "Error: write LP duplicate variable names." },
  { 1093, "MSK_RES_ERR_WRITE_LP_INVALID_CON_NAMES",
    "Error: write LP invalid constraint names." },
  { 1094, "MSK_RES_ERR_WRITE_LP_DUPLICATE_CON_NAMES",
    "Error: write LP duplicate constraint names." },
  { 1100, "MSK_RES_ERR_MPS_FILE",
    "Error: MPS file." },
  { 1101, "MSK_RES_ERR_MPS_INV_FIELD",
    "Error: MPS invalid field." },
  { 1102, "MSK_RES_ERR_MPS_INV_MARKER",
    "Error: MPS invalid marker." },
  { 1103, "MSK_RES_ERR_MPS_NULL_CON_NAME",
    "Error: MPS null constraint name." },
  { 1104, "MSK_RES_ERR_MPS_NULL_VAR_NAME",
    "Error: MPS null variable name." },
  { 1105, "MSK_RES_ERR_MPS_UNDEF_CON_NAME",
    "Error: MPS undefined constraint name." },
  { 1106, "MSK_RES_ERR_MPS_UNDEF_VAR_NAME",
    "Error: MPS undefined variable name." },
  { 1107, "MSK_RES_ERR_MPS_INVALID_CON_KEY",
    "Error: MPS invalid constraint key." },
  { 1108, "MSK_RES_ERR_MPS_INVALID_BOUND_KEY",
    "Error: MPS invalid bound key." },
  { 1109, "MSK_RES_ERR_MPS_INVALID_SEC_NAME",
    "Error: MPS invalid sec name." },
  { 1110, "MSK_RES_ERR_MPS_NO_OBJECTIVE",
    "Error: MPS no objective." },
  { 1111, "MSK_RES_ERR_MPS_SPLITTED_VAR",
    "Error: MPS splitted variable." },
  { 1112, "MSK_RES_ERR_MPS_MUL_CON_NAME",
    "Error: MPS multiple constraint name." },
  { 1113, "MSK_RES_ERR_MPS_MUL_QSEC",
    "Error: MPS multiple quadratic section." },
  { 1114, "MSK_RES_ERR_MPS_MUL_QOBJ",
    "Error: MPS multiple quadratic objective." },
  { 1115, "MSK_RES_ERR_MPS_INV_SEC_ORDER",
    "Error: MPS invalid sec order." },
  { 1116, "MSK_RES_ERR_MPS_MUL_CSEC",
    "Error: MPS multiple cone section." },
  { 1117, "MSK_RES_ERR_MPS_CONE_TYPE",
    "Error: MPS cone type." },
  { 1118, "MSK_RES_ERR_MPS_CONE_OVERLAP",
    "Error: MPS cone overlap." },
  { 1119, "MSK_RES_ERR_MPS_CONE_REPEAT",
    "Error: MPS cone repeat." },
  { 1120, "MSK_RES_ERR_MPS_NON_SYMMETRIC_Q",
    "Error: MPS non symmetric q." },
  { 1121, "MSK_RES_ERR_MPS_DUPLICATE_Q_ELEMENT",
    "Error: MPS duplicate q element." },
  { 1122, "MSK_RES_ERR_MPS_INVALID_OBJSENSE",
    "Error: MPS invalid objsense." },
  { 1125, "MSK_RES_ERR_MPS_TAB_IN_FIELD2",
    "Error: MPS tab in field2." },
  { 1126, "MSK_RES_ERR_MPS_TAB_IN_FIELD3",
    "Error: MPS tab in field3." },
  { 1127, "MSK_RES_ERR_MPS_TAB_IN_FIELD5",
    "Error: MPS tab in field5." },
  { 1128, "MSK_RES_ERR_MPS_INVALID_OBJ_NAME",
    "Error: MPS invalid objective name." },
  { 1129, "MSK_RES_ERR_MPS_INVALID_KEY",
    "Error: MPS invalid key." },
  { 1130, "MSK_RES_ERR_MPS_INVALID_INDICATOR_CONSTRAINT",
    "Error: MPS invalid indicator constraint." },
  { 1131, "MSK_RES_ERR_MPS_INVALID_INDICATOR_VARIABLE",
    "Error: MPS invalid indicator variable." },
  { 1132, "MSK_RES_ERR_MPS_INVALID_INDICATOR_VALUE",
    "Error: MPS invalid indicator value." },
  { 1133, "MSK_RES_ERR_MPS_INVALID_INDICATOR_QUADRATIC_CONSTRAINT",
    "Error: MPS invalid indicator quadratic constraint." },
  { 1134, "MSK_RES_ERR_OPF_SYNTAX",
    "Error: OPF syntax." },
  { 1136, "MSK_RES_ERR_OPF_PREMATURE_EOF",
    "Error: OPF premature end of file." },
  { 1137, "MSK_RES_ERR_OPF_MISMATCHED_TAG",
    "Error: OPF mismatched tag." },
  { 1138, "MSK_RES_ERR_OPF_DUPLICATE_BOUND",
    "Error: OPF duplicate bound." },
  { 1139, "MSK_RES_ERR_OPF_DUPLICATE_CONSTRAINT_NAME",
    "Error: OPF duplicate constraint name." },
  { 1140, "MSK_RES_ERR_OPF_INVALID_CONE_TYPE",
    "Error: OPF invalid cone type." },
  { 1141, "MSK_RES_ERR_OPF_INCORRECT_TAG_PARAM",
    "Error: OPF incorrect tag parameter." },
  { 1142, "MSK_RES_ERR_OPF_INVALID_TAG",
    "Error: OPF invalid tag." },
  { 1143, "MSK_RES_ERR_OPF_DUPLICATE_CONE_ENTRY",
    "Error: OPF duplicate cone entry." },
  { 1144, "MSK_RES_ERR_OPF_TOO_LARGE",
    "Error: OPF too large." },
  { 1146, "MSK_RES_ERR_OPF_DUAL_INTEGER_SOLUTION",
    "Error: OPF dual integer solution." },
  { 1151, "MSK_RES_ERR_LP_EMPTY",
    "Error: LP empty." },
  { 1153, "MSK_RES_ERR_WRITE_MPS_INVALID_NAME",
    "Error: write MPS invalid name." },
  { 1154, "MSK_RES_ERR_LP_INVALID_VAR_NAME",
    "Error: LP invalid variable name." },
  { 1156, "MSK_RES_ERR_WRITE_OPF_INVALID_VAR_NAME",
    "Error: write OPF invalid variable name." },
  { 1157, "MSK_RES_ERR_LP_FILE_FORMAT",
    "Error: LP file format." },
  { 1158, "MSK_RES_ERR_LP_EXPECTED_NUMBER",
    "Error: LP expected number." },
  { 1159, "MSK_RES_ERR_READ_LP_MISSING_END_TAG",
    "Error: read LP missing end tag." },
  { 1160, "MSK_RES_ERR_LP_INDICATOR_VAR",
    "Error: LP indicator variable." },
  { 1161, "MSK_RES_ERR_LP_EXPECTED_OBJECTIVE",
    "Error: LP expected objective." },
  { 1162, "MSK_RES_ERR_LP_EXPECTED_CONSTRAINT_RELATION",
    "Error: LP expected constraint relation." },
  { 1163, "MSK_RES_ERR_LP_AMBIGUOUS_CONSTRAINT_BOUND",
    "Error: LP ambiguous constraint bound." },
  { 1164, "MSK_RES_ERR_LP_DUPLICATE_SECTION",
    "Error: LP duplicate section." },
  { 1165, "MSK_RES_ERR_READ_LP_DELAYED_ROWS_NOT_SUPPORTED",
    "Error: read LP delayed rows not supported." },
  { 1166, "MSK_RES_ERR_WRITING_FILE",
    "Error: writing file." },
  { 1167, "MSK_RES_ERR_WRITE_ASYNC",
    "Error: write asynchronous." },
  { 1170, "MSK_RES_ERR_INVALID_NAME_IN_SOL_FILE",
    "Error: invalid name in solution file." },
  { 1175, "MSK_RES_ERR_JSON_SYNTAX",
    "Error: JSON syntax." },
  { 1176, "MSK_RES_ERR_JSON_STRING",
    "Error: JSON string." },
  { 1177, "MSK_RES_ERR_JSON_NUMBER_OVERFLOW",
    "Error: JSON number overflow." },
  { 1178, "MSK_RES_ERR_JSON_FORMAT",
    "Error: JSON format." },
  { 1179, "MSK_RES_ERR_JSON_DATA",
    "Error: JSON data." },
  { 1180, "MSK_RES_ERR_JSON_MISSING_DATA",
    "Error: JSON missing data." },
  { 1181, "MSK_RES_ERR_PTF_INCOMPATIBILITY",
    "Error: PTF incompatibility." },
  { 1182, "MSK_RES_ERR_PTF_UNDEFINED_ITEM",
    "Error: PTF undefined item." },
  { 1183, "MSK_RES_ERR_PTF_INCONSISTENCY",
    "Error: PTF inconsistency." },
  { 1184, "MSK_RES_ERR_PTF_FORMAT",
    "Error: PTF format." },
  { 1189, "MSK_RES_ERR_INCONSISTENT_UPDATE",
    "Error: inconsistent update." },
  { 1190, "MSK_RES_ERR_B_FORMAT",
    "Error: b format." },
  { 1197, "MSK_RES_ERR_ARGUMENT_LENNEQ",
    "Error: argument lenneq." },
  { 1198, "MSK_RES_ERR_ARGUMENT_TYPE",
    "Error: argument type." },
  { 1199, "MSK_RES_ERR_NUM_ARGUMENTS",
    "Error: number arguments." },
  { 1200, "MSK_RES_ERR_IN_ARGUMENT",
    "Error: in argument." },
  { 1201, "MSK_RES_ERR_ARGUMENT_DIMENSION",
    "Error: argument dimension." },
  { 1202, "MSK_RES_ERR_SHAPE_IS_TOO_LARGE",
    "Error: shape is too large." },
  { 1203, "MSK_RES_ERR_INDEX_IS_TOO_SMALL",
    "Error: index is too small." },
  { 1204, "MSK_RES_ERR_INDEX_IS_TOO_LARGE",
    "Error: index is too large." },
  { 1205, "MSK_RES_ERR_INDEX_IS_NOT_UNIQUE",
    "Error: index is not unique." },
  { 1206, "MSK_RES_ERR_PARAM_NAME",
    "Error: parameter name." },
  { 1207, "MSK_RES_ERR_PARAM_NAME_DOU",
    "Error: parameter name double." },
  { 1208, "MSK_RES_ERR_PARAM_NAME_INT",
    "Error: parameter name integer." },
  { 1209, "MSK_RES_ERR_PARAM_NAME_STR",
    "Error: parameter name string." },
  { 1210, "MSK_RES_ERR_PARAM_INDEX",
    "Error: parameter index." },
  { 1215, "MSK_RES_ERR_PARAM_IS_TOO_LARGE",
    "Error: parameter is too large." },
  { 1216, "MSK_RES_ERR_PARAM_IS_TOO_SMALL",
    "Error: parameter is too small." },
  { 1217, "MSK_RES_ERR_PARAM_VALUE_STR",
    "Error: parameter value string." },
  { 1218, "MSK_RES_ERR_PARAM_TYPE",
    "Error: parameter type." },
  { 1219, "MSK_RES_ERR_INF_DOU_INDEX",
    "Error: information double index." },
  { 1220, "MSK_RES_ERR_INF_INT_INDEX",
    "Error: information integer index." },
  { 1221, "MSK_RES_ERR_INDEX_ARR_IS_TOO_SMALL",
    "Error: index array is too small." },
  { 1222, "MSK_RES_ERR_INDEX_ARR_IS_TOO_LARGE",
    "Error: index array is too large." },
  { 1225, "MSK_RES_ERR_INF_LINT_INDEX",
    "Error: information long integer index." },
  { 1226, "MSK_RES_ERR_ARG_IS_TOO_SMALL",
    "Error: arg is too small." },
  { 1227, "MSK_RES_ERR_ARG_IS_TOO_LARGE",
    "Error: arg is too large." },
  { 1228, "MSK_RES_ERR_INVALID_WHICHSOL",
    "Error: invalid solution identifier." },
  { 1230, "MSK_RES_ERR_INF_DOU_NAME",
    "Error: information double name." },
  { 1231, "MSK_RES_ERR_INF_INT_NAME",
    "Error: information integer name." },
  { 1232, "MSK_RES_ERR_INF_TYPE",
    "Error: information type." },
  { 1234, "MSK_RES_ERR_INF_LINT_NAME",
    "Error: information long integer name." },
  { 1235, "MSK_RES_ERR_INDEX",
    "Error: index." },
  { 1236, "MSK_RES_ERR_WHICHSOL",
    "Error: solution identifier." },
  { 1237, "MSK_RES_ERR_SOLITEM",
    "Error: solution item." },
  { 1238, "MSK_RES_ERR_WHICHITEM_NOT_ALLOWED",
    "Error: whichitem not allowed." },
  { 1240, "MSK_RES_ERR_MAXNUMCON",
    "Error: maxnumcon." },
  { 1241, "MSK_RES_ERR_MAXNUMVAR",
    "Error: maxnumvar." },
  { 1242, "MSK_RES_ERR_MAXNUMBARVAR",
    "Error: maxnumbarvar." },
  { 1243, "MSK_RES_ERR_MAXNUMQNZ",
    "Error: maxnumqnz." },
  { 1245, "MSK_RES_ERR_TOO_SMALL_MAX_NUM_NZ",
    "Error: too small maximum number nonzero." },
  { 1246, "MSK_RES_ERR_INVALID_IDX",
    "Error: invalid index." },
  { 1247, "MSK_RES_ERR_INVALID_MAX_NUM",
    "Error: invalid maximum number." },
  { 1248, "MSK_RES_ERR_UNALLOWED_WHICHSOL",
    "Error: unallowed solution identifier." },
  { 1250, "MSK_RES_ERR_MAX_NUM_CON_EXCEEDED",
    "Error: maximum number constraint exceeded." },
  { 1251, "MSK_RES_ERR_MAX_NUM_VAR_EXCEEDED",
    "Error: maximum number variable exceeded." },
  { 1252, "MSK_RES_ERR_TOO_SMALL_MAXNUMANZ",
    "Error: too small maxnumanz." },
  { 1253, "MSK_RES_ERR_INV_APTRE",
    "Error: invalid aptre." },
  { 1254, "MSK_RES_ERR_MUL_A_ELEMENT",
    "Error: multiple a element." },
  { 1255, "MSK_RES_ERR_INV_BK",
    "Error: invalid bound key." },
  { 1256, "MSK_RES_ERR_INV_BKC",
    "Error: invalid constraint bound key." },
  { 1257, "MSK_RES_ERR_INV_BKX",
    "Error: invalid variable bound key." },
  { 1258, "MSK_RES_ERR_INV_VAR_TYPE",
    "Error: invalid variable type." },
  { 1259, "MSK_RES_ERR_SOLVER_PROBTYPE",
    "Error: solver probtype." },
  { 1260, "MSK_RES_ERR_OBJECTIVE_RANGE",
    "Error: objective range." },
  { 1261, "MSK_RES_ERR_INV_RESCODE",
    "Error: invalid response code." },
  { 1262, "MSK_RES_ERR_INV_IINF",
    "Error: invalid integer information item." },
  { 1263, "MSK_RES_ERR_INV_LIINF",
    "Error: invalid long integer information item." },
  { 1264, "MSK_RES_ERR_INV_DINF",
    "Error: invalid double information item." },
  { 1266, "MSK_RES_ERR_BASIS",
    "Error: basis." },
  { 1267, "MSK_RES_ERR_INV_SKC",
    "Error: invalid constraint status key." },
  { 1268, "MSK_RES_ERR_INV_SKX",
    "Error: invalid variable status key." },
  { 1269, "MSK_RES_ERR_INV_SK_STR",
    "Error: invalid status key string." },
  { 1270, "MSK_RES_ERR_INV_SK",
    "Error: invalid status key." },
  { 1271, "MSK_RES_ERR_INV_CONE_TYPE_STR",
    "Error: invalid cone type string." },
  { 1272, "MSK_RES_ERR_INV_CONE_TYPE",
    "Error: invalid cone type." },
  { 1274, "MSK_RES_ERR_INV_SKN",
    "Error: invalid cone status key." },
  { 1275, "MSK_RES_ERR_INVALID_SURPLUS",
    "Error: invalid surplus." },
  { 1280, "MSK_RES_ERR_INV_NAME_ITEM",
    "Error: invalid name item." },
  { 1281, "MSK_RES_ERR_PRO_ITEM",
    "Error: pro item." },
  { 1283, "MSK_RES_ERR_INVALID_FORMAT_TYPE",
    "Error: invalid format type." },
  { 1285, "MSK_RES_ERR_FIRSTI",
    "Error: first i." },
  { 1286, "MSK_RES_ERR_LASTI",
    "Error: last i." },
  { 1287, "MSK_RES_ERR_FIRSTJ",
    "Error: first j." },
  { 1288, "MSK_RES_ERR_LASTJ",
    "Error: last j." },
  { 1289, "MSK_RES_ERR_MAX_LEN_IS_TOO_SMALL",
    "Error: maximum len is too small." },
  { 1290, "MSK_RES_ERR_NONLINEAR_EQUALITY",
    "Error: nonlinear equality." },
  { 1291, "MSK_RES_ERR_NONCONVEX",
    "Error: nonconvex." },
  { 1292, "MSK_RES_ERR_NONLINEAR_RANGED",
    "Error: nonlinear ranged." },
  { 1293, "MSK_RES_ERR_CON_Q_NOT_PSD",
    "Error: constraint q not positive semidefinite." },
  { 1294, "MSK_RES_ERR_CON_Q_NOT_NSD",
    "Error: constraint q not negative semidefinite." },
  { 1295, "MSK_RES_ERR_OBJ_Q_NOT_PSD",
    "Error: objective q not positive semidefinite." },
  { 1296, "MSK_RES_ERR_OBJ_Q_NOT_NSD",
    "Error: objective q not negative semidefinite." },
  { 1299, "MSK_RES_ERR_ARGUMENT_PERM_ARRAY",
    "Error: argument perm array." },
  { 1300, "MSK_RES_ERR_CONE_INDEX",
    "Error: cone index." },
  { 1301, "MSK_RES_ERR_CONE_SIZE",
    "Error: cone size." },
  { 1302, "MSK_RES_ERR_CONE_OVERLAP",
    "Error: cone overlap." },
  { 1303, "MSK_RES_ERR_CONE_REP_VAR",
    "Error: cone repeated variable." },
  { 1304, "MSK_RES_ERR_MAXNUMCONE",
    "Error: maxnumcone." },
  { 1305, "MSK_RES_ERR_CONE_TYPE",
    "Error: cone type." },
  { 1306, "MSK_RES_ERR_CONE_TYPE_STR",
    "Error: cone type string." },
  { 1307, "MSK_RES_ERR_CONE_OVERLAP_APPEND",
    "Error: cone overlap append." },
  { 1310, "MSK_RES_ERR_REMOVE_CONE_VARIABLE",
    "Error: remove cone variable." },
  { 1311, "MSK_RES_ERR_APPENDING_TOO_BIG_CONE",
    "Error: appending too big cone." },
  { 1320, "MSK_RES_ERR_CONE_PARAMETER",
    "Error: cone parameter." },
  { 1350, "MSK_RES_ERR_SOL_FILE_INVALID_NUMBER",
    "Error: solution file invalid number." },
  { 1375, "MSK_RES_ERR_HUGE_C",
    "Error: huge c." },
  { 1380, "MSK_RES_ERR_HUGE_AIJ",
    "Error: huge A entry." },
  { 1385, "MSK_RES_ERR_DUPLICATE_AIJ",
    "Error: duplicate A entry." },
  { 1390, "MSK_RES_ERR_LOWER_BOUND_IS_A_NAN",
    "Error: lower bound is a NaN." },
  { 1391, "MSK_RES_ERR_UPPER_BOUND_IS_A_NAN",
    "Error: upper bound is a NaN." },
  { 1400, "MSK_RES_ERR_INFINITE_BOUND",
    "Error: infinite bound." },
  { 1401, "MSK_RES_ERR_INV_QOBJ_SUBI",
    "Error: invalid quadratic objective subscript i." },
  { 1402, "MSK_RES_ERR_INV_QOBJ_SUBJ",
    "Error: invalid quadratic objective subscript j." },
  { 1403, "MSK_RES_ERR_INV_QOBJ_VAL",
    "Error: invalid quadratic objective value." },
  { 1404, "MSK_RES_ERR_INV_QCON_SUBK",
    "Error: invalid quadratic constraint subscript k." },
  { 1405, "MSK_RES_ERR_INV_QCON_SUBI",
    "Error: invalid quadratic constraint subscript i." },
  { 1406, "MSK_RES_ERR_INV_QCON_SUBJ",
    "Error: invalid quadratic constraint subscript j." },
  { 1407, "MSK_RES_ERR_INV_QCON_VAL",
    "Error: invalid quadratic constraint value." },
  { 1408, "MSK_RES_ERR_QCON_SUBI_TOO_SMALL",
    "Error: quadratic constraint subscript i too small." },
  { 1409, "MSK_RES_ERR_QCON_SUBI_TOO_LARGE",
    "Error: quadratic constraint subscript i too large." },
  { 1415, "MSK_RES_ERR_QOBJ_UPPER_TRIANGLE",
    "Error: quadratic objective upper triangle." },
  { 1417, "MSK_RES_ERR_QCON_UPPER_TRIANGLE",
    "Error: quadratic constraint upper triangle." },
  { 1420, "MSK_RES_ERR_FIXED_BOUND_VALUES",
    "Error: fixed bound values." },
  { 1421, "MSK_RES_ERR_TOO_SMALL_A_TRUNCATION_VALUE",
    "Error: too small a truncation value." },
  { 1445, "MSK_RES_ERR_INVALID_OBJECTIVE_SENSE",
    "Error: invalid objective sense." },
  { 1446, "MSK_RES_ERR_UNDEFINED_OBJECTIVE_SENSE",
    "Error: undefined objective sense." },
  { 1449, "MSK_RES_ERR_Y_IS_UNDEFINED",
    "Error: y is undefined." },
  { 1450, "MSK_RES_ERR_NAN_IN_DOUBLE_DATA",
    "Error: NaN in double data." },
  { 1451, "MSK_RES_ERR_INF_IN_DOUBLE_DATA",
    "Error: infinite in double data." },
  { 1461, "MSK_RES_ERR_NAN_IN_BLC",
    "Error: NaN in blc." },
  { 1462, "MSK_RES_ERR_NAN_IN_BUC",
    "Error: NaN in buc." },
  { 1469, "MSK_RES_ERR_INVALID_CFIX",
    "Error: invalid objective constant." },
  { 1470, "MSK_RES_ERR_NAN_IN_C",
    "Error: NaN in c." },
  { 1471, "MSK_RES_ERR_NAN_IN_BLX",
    "Error: NaN in blx." },
  { 1472, "MSK_RES_ERR_NAN_IN_BUX",
    "Error: NaN in bux." },
  { 1473, "MSK_RES_ERR_INVALID_AIJ",
    "Error: invalid A entry." },
  { 1474, "MSK_RES_ERR_INVALID_CJ",
    "Error: invalid c entry." },
  { 1480, "MSK_RES_ERR_SYM_MAT_INVALID",
    "Error: symmetric matrix invalid." },
  { 1482, "MSK_RES_ERR_SYM_MAT_HUGE",
    "Error: symmetric matrix huge." },
  { 1500, "MSK_RES_ERR_INV_PROBLEM",
    "Error: invalid problem." },
  { 1501, "MSK_RES_ERR_MIXED_CONIC_AND_NL",
    "Error: mixed conic and nonlinear." },
  { 1503, "MSK_RES_ERR_GLOBAL_INV_CONIC_PROBLEM",
    "Error: global invalid conic problem." },
  { 1550, "MSK_RES_ERR_INV_OPTIMIZER",
    "Error: invalid optimizer." },
  { 1551, "MSK_RES_ERR_MIO_NO_OPTIMIZER",
    "Error: mixed-integer optimizer no optimizer." },
  { 1552, "MSK_RES_ERR_NO_OPTIMIZER_VAR_TYPE",
    "Error: no optimizer variable type." },
  { 1560, "MSK_RES_ERR_FINAL_SOLUTION",
    "Error: final solution." },
  { 1570, "MSK_RES_ERR_FIRST",
    "Error: first." },
  { 1571, "MSK_RES_ERR_LAST",
    "Error: last." },
  { 1572, "MSK_RES_ERR_SLICE_SIZE",
    "Error: slice size." },
  { 1573, "MSK_RES_ERR_NEGATIVE_SURPLUS",
    "Error: negative surplus." },
  { 1578, "MSK_RES_ERR_NEGATIVE_APPEND",
    "Error: negative append." },
  { 1580, "MSK_RES_ERR_POSTSOLVE",
    "Error: postsolve." },
  { 1590, "MSK_RES_ERR_OVERFLOW",
    "Error: overflow." },
  { 1600, "MSK_RES_ERR_NO_BASIS_SOL",
    "Error: no basis solution." },
  { 1610, "MSK_RES_ERR_BASIS_FACTOR",
    "Error: basis factor." },
  { 1615, "MSK_RES_ERR_BASIS_SINGULAR",
    "Error: basis singular." },
  { 1650, "MSK_RES_ERR_FACTOR",
    "Error: factor." },
  { 1700, "MSK_RES_ERR_FEASREPAIR_CANNOT_RELAX",
    "Error: feasibility repair cannot relax." },
  { 1701, "MSK_RES_ERR_FEASREPAIR_SOLVING_RELAXED",
    "Error: feasibility repair solving relaxed." },
  { 1702, "MSK_RES_ERR_FEASREPAIR_INCONSISTENT_BOUND",
    "Error: feasibility repair inconsistent bound." },
  { 1710, "MSK_RES_ERR_REPAIR_INVALID_PROBLEM",
    "Error: repair invalid problem." },
  { 1711, "MSK_RES_ERR_REPAIR_OPTIMIZATION_FAILED",
    "Error: repair optimization failed." },
  { 1750, "MSK_RES_ERR_NAME_MAX_LEN",
    "Error: name maximum len." },
  { 1760, "MSK_RES_ERR_NAME_IS_NULL",
    "Error: name is null." },
  { 1800, "MSK_RES_ERR_INVALID_COMPRESSION",
    "Error: invalid compression." },
  { 1801, "MSK_RES_ERR_INVALID_IOMODE",
    "Error: invalid I/O mode." },
  { 2000, "MSK_RES_ERR_NO_PRIMAL_INFEAS_CER",
    "Error: no primal infeasibility certificate." },
  { 2001, "MSK_RES_ERR_NO_DUAL_INFEAS_CER",
    "Error: no dual infeasibility certificate." },
  { 2500, "MSK_RES_ERR_NO_SOLUTION_IN_CALLBACK",
    "Error: no solution in callback." },
  { 2501, "MSK_RES_ERR_INV_MARKI",
    "Error: invalid mark i." },
  { 2502, "MSK_RES_ERR_INV_MARKJ",
    "Error: invalid mark j." },
  { 2503, "MSK_RES_ERR_INV_NUMI",
    "Error: invalid number i." },
  { 2504, "MSK_RES_ERR_INV_NUMJ",
    "Error: invalid number j." },
  { 2560, "MSK_RES_ERR_TASK_INCOMPATIBLE",
    "Error: task incompatible." },
  { 2561, "MSK_RES_ERR_TASK_INVALID",
    "Error: task invalid." },
  { 2562, "MSK_RES_ERR_TASK_WRITE",
    "Error: task write." },
  { 2563, "MSK_RES_ERR_READ_WRITE",
    "Error: read write." },
  { 2564, "MSK_RES_ERR_TASK_PREMATURE_EOF",
    "Error: task premature end of file." },
  { 2800, "MSK_RES_ERR_LU_MAX_NUM_TRIES",
    "Error: LU maximum number tries." },
  { 2900, "MSK_RES_ERR_INVALID_UTF8",
    "Error: invalid UTF-8." },
  { 2901, "MSK_RES_ERR_INVALID_WCHAR",
    "Error: invalid wchar." },
  { 2950, "MSK_RES_ERR_NO_DUAL_FOR_ITG_SOL",
    "Error: no dual for integer solution." },
  { 2953, "MSK_RES_ERR_NO_SNX_FOR_BAS_SOL",
    "Error: no dual conic slack for bas solution." },
  { 3000, "MSK_RES_ERR_INTERNAL",
    "Error: internal." },
  { 3001, "MSK_RES_ERR_API_ARRAY_TOO_SMALL",
    "Error: interface array too small." },
  { 3002, "MSK_RES_ERR_API_CB_CONNECT",
    "Error: interface callback connect." },
  { 3005, "MSK_RES_ERR_API_FATAL_ERROR",
    "Error: interface fatal error." },
  { 3040, "MSK_RES_ERR_NUMERICAL_FAILURE",
    "Error: numerical failure." },
  { 3050, "MSK_RES_ERR_SEN_FORMAT",
    "Error: sensitivity format." },
  { 3051, "MSK_RES_ERR_SEN_UNDEF_NAME",
    "Error: sensitivity undefined name." },
  { 3052, "MSK_RES_ERR_SEN_INDEX_RANGE",
    "Error: sensitivity index range." },
  { 3053, "MSK_RES_ERR_SEN_BOUND_INVALID_UP",
    "Error: sensitivity bound invalid upper." },
  { 3054, "MSK_RES_ERR_SEN_BOUND_INVALID_LO",
    "Error: sensitivity bound invalid lower." },
  { 3055, "MSK_RES_ERR_SEN_INDEX_INVALID",
    "Error: sensitivity index invalid." },
  { 3056, "MSK_RES_ERR_SEN_INVALID_REGEXP",
    "Error: sensitivity invalid regexp." },
  { 3057, "MSK_RES_ERR_SEN_SOLUTION_STATUS",
    "Error: sensitivity solution status." },
  { 3058, "MSK_RES_ERR_SEN_NUMERICAL",
    "Error: sensitivity numerical." },
  { 3080, "MSK_RES_ERR_SEN_UNHANDLED_PROBLEM_TYPE",
    "Error: sensitivity unhandled problem type." },
  { 3100, "MSK_RES_ERR_UNB_STEP_SIZE",
    "Error: unbounded step size." },
  { 3101, "MSK_RES_ERR_IDENTICAL_TASKS",
    "Error: identical tasks." },
  { 3102, "MSK_RES_ERR_AD_INVALID_CODELIST",
    "Error: automatic differentiation invalid codelist." },
  { 3500, "MSK_RES_ERR_INTERNAL_TEST_FAILED",
    "Error: internal test failed." },
  { 3800, "MSK_RES_ERR_INT64_TO_INT32_CAST",
    "Error: int64 to int32 cast." },
  { 3910, "MSK_RES_ERR_INFEAS_UNDEFINED",
    "Error: infeasibility undefined." },
  { 3915, "MSK_RES_ERR_NO_BARX_FOR_SOLUTION",
    "Error: no barx for solution." },
  { 3916, "MSK_RES_ERR_NO_BARS_FOR_SOLUTION",
    "Error: no bars for solution." },
  { 3920, "MSK_RES_ERR_BAR_VAR_DIM",
    "Error: bar variable dimension." },
  { 3940, "MSK_RES_ERR_SYM_MAT_INVALID_ROW_INDEX",
    "Error: symmetric matrix invalid row index." },
  { 3941, "MSK_RES_ERR_SYM_MAT_INVALID_COL_INDEX",
    "Error: symmetric matrix invalid col index." },
  { 3942, "MSK_RES_ERR_SYM_MAT_NOT_LOWER_TRINGULAR",
    "Error: symmetric matrix not lower triangular." },
  { 3943, "MSK_RES_ERR_SYM_MAT_INVALID_VALUE",
    "Error: symmetric matrix invalid value." },
  { 3944, "MSK_RES_ERR_SYM_MAT_DUPLICATE",
    "Error: symmetric matrix duplicate." },
  { 3950, "MSK_RES_ERR_INVALID_SYM_MAT_DIM",
    "Error: invalid symmetric matrix dimension." },
  { 3999, "MSK_RES_ERR_API_INTERNAL",
    "Error: interface internal." },
  { 4000, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_SYM_MAT",
    "Error: invalid file format for symmetric matrix." },
  { 4001, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_CFIX",
    "Error: invalid file format for objective constant." },
  { 4002, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_RANGED_CONSTRAINTS",
    "Error: invalid file format for ranged constraints." },
  { 4003, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_FREE_CONSTRAINTS",
    "Error: invalid file format for free constraints." },
  { 4005, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_CONES",
    "Error: invalid file format for cones." },
  { 4006, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_QUADRATIC_TERMS",
    "Error: invalid file format for quadratic terms." },
  { 4010, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_NONLINEAR",
    "Error: invalid file format for nonlinear." },
  { 4011, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_DISJUNCTIVE_CONSTRAINTS",
    "Error: invalid file format for disjunctive constraints." },
  { 4012, "MSK_RES_ERR_INVALID_FILE_FORMAT_FOR_AFFINE_CONIC_CONSTRAINTS",
    "Error: invalid file format for affine conic constraints." },
  { 4500, "MSK_RES_ERR_DUPLICATE_CONSTRAINT_NAMES",
    "Error: duplicate constraint names." },
  { 4501, "MSK_RES_ERR_DUPLICATE_VARIABLE_NAMES",
    "Error: duplicate variable names." },
  { 4502, "MSK_RES_ERR_DUPLICATE_BARVARIABLE_NAMES",
    "Error: duplicate barvariable names." },
  { 4503, "MSK_RES_ERR_DUPLICATE_CONE_NAMES",
    "Error: duplicate cone names." },
  { 4504, "MSK_RES_ERR_DUPLICATE_DOMAIN_NAMES",
    "Error: duplicate domain names." },
  { 4505, "MSK_RES_ERR_DUPLICATE_DJC_NAMES",
    "Error: duplicate disjunctive constraint names." },
  { 5000, "MSK_RES_ERR_NON_UNIQUE_ARRAY",
    "Error: non unique array." },
  { 5004, "MSK_RES_ERR_ARGUMENT_IS_TOO_SMALL",
    "Error: argument is too small." },
  { 5005, "MSK_RES_ERR_ARGUMENT_IS_TOO_LARGE",
    "Error: argument is too large." },
  { 5010, "MSK_RES_ERR_MIO_INTERNAL",
    "Error: mixed-integer optimizer internal." },
  { 6000, "MSK_RES_ERR_INVALID_PROBLEM_TYPE",
    "Error: invalid problem type." },
  { 6010, "MSK_RES_ERR_UNHANDLED_SOLUTION_STATUS",
    "Error: unhandled solution status." },
  { 6020, "MSK_RES_ERR_UPPER_TRIANGLE",
    "Error: upper triangle." },
  { 7000, "MSK_RES_ERR_LAU_SINGULAR_MATRIX",
    "Error: linear algebra singular matrix." },
  { 7001, "MSK_RES_ERR_LAU_NOT_POSITIVE_DEFINITE",
    "Error: linear algebra not positive definite." },
  { 7002, "MSK_RES_ERR_LAU_INVALID_LOWER_TRIANGULAR_MATRIX",
    "Error: linear algebra invalid lower triangular matrix." },
  { 7005, "MSK_RES_ERR_LAU_UNKNOWN",
    "Error: linear algebra unknown." },
  { 7010, "MSK_RES_ERR_LAU_ARG_M",
    "Error: linear algebra arg m." },
  { 7011, "MSK_RES_ERR_LAU_ARG_N",
    "Error: linear algebra arg n." },
  { 7012, "MSK_RES_ERR_LAU_ARG_K",
    "Error: linear algebra arg k." },
  { 7015, "MSK_RES_ERR_LAU_ARG_TRANSA",
    "Error: linear algebra arg transa." },
  { 7016, "MSK_RES_ERR_LAU_ARG_TRANSB",
    "Error: linear algebra arg transb." },
  { 7017, "MSK_RES_ERR_LAU_ARG_UPLO",
    "Error: linear algebra arg uplo." },
  { 7018, "MSK_RES_ERR_LAU_ARG_TRANS",
    "Error: linear algebra arg trans." },
  { 7019, "MSK_RES_ERR_LAU_INVALID_SPARSE_SYMMETRIC_MATRIX",
    "Error: linear algebra invalid sparse symmetric matrix." },
  { 7100, "MSK_RES_ERR_CBF_PARSE",
    "Error: CBF parse." },
  { 7101, "MSK_RES_ERR_CBF_OBJ_SENSE",
    "Error: CBF objective sense." },
  { 7102, "MSK_RES_ERR_CBF_NO_VARIABLES",
    "Error: CBF no variables." },
  { 7103, "MSK_RES_ERR_CBF_TOO_MANY_CONSTRAINTS",
    "Error: CBF too many constraints." },
  { 7104, "MSK_RES_ERR_CBF_TOO_MANY_VARIABLES",
    "Error: CBF too many variables." },
  { 7105, "MSK_RES_ERR_CBF_NO_VERSION_SPECIFIED",
    "Error: CBF no version specified." },
  { 7106, "MSK_RES_ERR_CBF_SYNTAX",
    "Error: CBF syntax." },
  { 7107, "MSK_RES_ERR_CBF_DUPLICATE_OBJ",
    "Error: CBF duplicate objective." },
  { 7108, "MSK_RES_ERR_CBF_DUPLICATE_CON",
    "Error: CBF duplicate constraint." },
  { 7110, "MSK_RES_ERR_CBF_DUPLICATE_VAR",
    "Error: CBF duplicate variable." },
  { 7111, "MSK_RES_ERR_CBF_DUPLICATE_INT",
    "Error: CBF duplicate integer." },
  { 7112, "MSK_RES_ERR_CBF_INVALID_VAR_TYPE",
    "Error: CBF invalid variable type." },
  { 7113, "MSK_RES_ERR_CBF_INVALID_CON_TYPE",
    "Error: CBF invalid constraint type." },
  { 7114, "MSK_RES_ERR_CBF_INVALID_DOMAIN_DIMENSION",
    "Error: CBF invalid domain dimension." },
  { 7115, "MSK_RES_ERR_CBF_DUPLICATE_OBJACOORD",
    "Error: CBF duplicate OBJACOORD." },
  { 7116, "MSK_RES_ERR_CBF_DUPLICATE_BCOORD",
    "Error: CBF duplicate BCOORD." },
  { 7117, "MSK_RES_ERR_CBF_DUPLICATE_ACOORD",
    "Error: CBF duplicate ACOORD." },
  { 7118, "MSK_RES_ERR_CBF_TOO_FEW_VARIABLES",
    "Error: CBF too few variables." },
  { 7119, "MSK_RES_ERR_CBF_TOO_FEW_CONSTRAINTS",
    "Error: CBF too few constraints." },
  { 7120, "MSK_RES_ERR_CBF_TOO_FEW_INTS",
    "Error: CBF too few ints." },
  { 7121, "MSK_RES_ERR_CBF_TOO_MANY_INTS",
    "Error: CBF too many ints." },
  { 7122, "MSK_RES_ERR_CBF_INVALID_INT_INDEX",
    "Error: CBF invalid integer index." },
  { 7123, "MSK_RES_ERR_CBF_UNSUPPORTED",
    "Error: CBF unsupported." },
  { 7124, "MSK_RES_ERR_CBF_DUPLICATE_PSDVAR",
    "Error: CBF duplicate PSD variable." },
  { 7125, "MSK_RES_ERR_CBF_INVALID_PSDVAR_DIMENSION",
    "Error: CBF invalid PSD variable dimension." },
  { 7126, "MSK_RES_ERR_CBF_TOO_FEW_PSDVAR",
    "Error: CBF too few PSD variable." },
  { 7127, "MSK_RES_ERR_CBF_INVALID_EXP_DIMENSION",
    "Error: CBF invalid exponential dimension." },
  { 7130, "MSK_RES_ERR_CBF_DUPLICATE_POW_CONES",
    "Error: CBF duplicate power cones." },
  { 7131, "MSK_RES_ERR_CBF_DUPLICATE_POW_STAR_CONES",
    "Error: CBF duplicate power star cones." },
  { 7132, "MSK_RES_ERR_CBF_INVALID_POWER",
    "Error: CBF invalid power." },
  { 7133, "MSK_RES_ERR_CBF_POWER_CONE_IS_TOO_LONG",
    "Error: CBF power cone is too long." },
  { 7134, "MSK_RES_ERR_CBF_INVALID_POWER_CONE_INDEX",
    "Error: CBF invalid power cone index." },
  { 7135, "MSK_RES_ERR_CBF_INVALID_POWER_STAR_CONE_INDEX",
    "Error: CBF invalid power star cone index." },
  { 7136, "MSK_RES_ERR_CBF_UNHANDLED_POWER_CONE_TYPE",
    "Error: CBF unhandled power cone type." },
  { 7137, "MSK_RES_ERR_CBF_UNHANDLED_POWER_STAR_CONE_TYPE",
    "Error: CBF unhandled power star cone type." },
  { 7138, "MSK_RES_ERR_CBF_POWER_CONE_MISMATCH",
    "Error: CBF power cone mismatch." },
  { 7139, "MSK_RES_ERR_CBF_POWER_STAR_CONE_MISMATCH",
    "Error: CBF power star cone mismatch." },
  { 7140, "MSK_RES_ERR_CBF_INVALID_NUMBER_OF_CONES",
    "Error: CBF invalid number of cones." },
  { 7141, "MSK_RES_ERR_CBF_INVALID_DIMENSION_OF_CONES",
    "Error: CBF invalid dimension of cones." },
  { 7150, "MSK_RES_ERR_CBF_INVALID_NUM_OBJACOORD",
    "Error: CBF invalid number OBJACOORD." },
  { 7151, "MSK_RES_ERR_CBF_INVALID_NUM_OBJFCOORD",
    "Error: CBF invalid number OBJFCOORD." },
  { 7152, "MSK_RES_ERR_CBF_INVALID_NUM_ACOORD",
    "Error: CBF invalid number ACOORD." },
  { 7153, "MSK_RES_ERR_CBF_INVALID_NUM_BCOORD",
    "Error: CBF invalid number BCOORD." },
  { 7155, "MSK_RES_ERR_CBF_INVALID_NUM_FCOORD",
    "Error: CBF invalid number FCOORD." },
  { 7156, "MSK_RES_ERR_CBF_INVALID_NUM_HCOORD",
    "Error: CBF invalid number HCOORD." },
  { 7157, "MSK_RES_ERR_CBF_INVALID_NUM_DCOORD",
    "Error: CBF invalid number DCOORD." },
  { 7158, "MSK_RES_ERR_CBF_EXPECTED_A_KEYWORD",
    "Error: CBF expected a keyword." },
  { 7200, "MSK_RES_ERR_CBF_INVALID_NUM_PSDCON",
    "Error: CBF invalid number PSD constraint." },
  { 7201, "MSK_RES_ERR_CBF_DUPLICATE_PSDCON",
    "Error: CBF duplicate PSD constraint." },
  { 7202, "MSK_RES_ERR_CBF_INVALID_DIMENSION_OF_PSDCON",
    "Error: CBF invalid dimension of PSD constraint." },
  { 7203, "MSK_RES_ERR_CBF_INVALID_PSDCON_INDEX",
    "Error: CBF invalid PSD constraint index." },
  { 7204, "MSK_RES_ERR_CBF_INVALID_PSDCON_VARIABLE_INDEX",
    "Error: CBF invalid PSD constraint variable index." },
  { 7205, "MSK_RES_ERR_CBF_INVALID_PSDCON_BLOCK_INDEX",
    "Error: CBF invalid PSD constraint block index." },
  { 7206, "MSK_RES_ERR_CBF_INVALID_INDEX",
    "Error: CBF invalid index." },
  { 7210, "MSK_RES_ERR_CBF_UNSUPPORTED_CHANGE",
    "Error: CBF unsupported change." },
  { 7700, "MSK_RES_ERR_MIO_INVALID_ROOT_OPTIMIZER",
    "Error: mixed-integer optimizer invalid root optimizer." },
  { 7701, "MSK_RES_ERR_MIO_INVALID_NODE_OPTIMIZER",
    "Error: mixed-integer optimizer invalid node optimizer." },
  { 7750, "MSK_RES_ERR_MPS_WRITE_CPLEX_INVALID_CONE_TYPE",
    "Error: MPS write CPLEX-format invalid cone type." },
  { 7800, "MSK_RES_ERR_TOCONIC_CONSTR_Q_NOT_PSD",
    "Error: to-conic constr q not positive semidefinite." },
  { 7801, "MSK_RES_ERR_TOCONIC_CONSTRAINT_FX",
    "Error: to-conic constraint fixed." },
  { 7802, "MSK_RES_ERR_TOCONIC_CONSTRAINT_RA",
    "Error: to-conic constraint ranged." },
  { 7803, "MSK_RES_ERR_TOCONIC_CONSTR_NOT_CONIC",
    "Error: to-conic constr not conic." },
  { 7804, "MSK_RES_ERR_TOCONIC_OBJECTIVE_NOT_PSD",
    "Error: to-conic objective not positive semidefinite." },
  { 7820, "MSK_RES_ERR_GETDUAL_NOT_AVAILABLE",
    "Error: dual not available." },
  { 7821, "MSK_RES_ERR_FIXING_NOT_POSSIBLE",
    "Error: fixing not possible." },
  { 8000, "MSK_RES_ERR_SERVER_CONNECT",
    "Error: server connect." },
  { 8001, "MSK_RES_ERR_SERVER_PROTOCOL",
    "Error: server protocol." },
  { 8002, "MSK_RES_ERR_SERVER_STATUS",
    "Error: server status." },
  { 8003, "MSK_RES_ERR_SERVER_TOKEN",
    "Error: server token." },
  { 8004, "MSK_RES_ERR_SERVER_ADDRESS",
    "Error: server address." },
  { 8005, "MSK_RES_ERR_SERVER_CERTIFICATE",
    "Error: server certificate." },
  { 8006, "MSK_RES_ERR_SERVER_TLS_CLIENT",
    "Error: server TLS client." },
  { 8007, "MSK_RES_ERR_TLS_FAIL",
    "Error: TLS fail." },
  { 8008, "MSK_RES_ERR_TLS_CONFIGURATION",
    "Error: TLS configuration." },
  { 8009, "MSK_RES_ERR_SERVER_TLS_HANDSHAKE",
    "Error: server TLS handshake." },
  { 8020, "MSK_RES_ERR_SERVER_ACCESS_TOKEN",
    "Error: server access token." },
  { 8021, "MSK_RES_ERR_SERVER_PROBLEM_SIZE",
    "Error: server problem size." },
  { 8022, "MSK_RES_ERR_SERVER_HARD_TIMEOUT",
    "Error: server hard timeout." },
  { 8023, "MSK_RES_ERR_SERVER_VERSION_MISMATCH",
    "Error: server version mismatch." },
  { 20050, "MSK_RES_ERR_DUPLICATE_INDEX_IN_A_SPARSE_MATRIX",
    "Error: duplicate index in a sparse matrix. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20060, "MSK_RES_ERR_DUPLICATE_INDEX_IN_AFEIDX_LIST",
    "Error: duplicate index in affine expression index list. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20100, "MSK_RES_ERR_DUPLICATE_FIJ",
    "Error: duplicate F entry. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20101, "MSK_RES_ERR_INVALID_FIJ",
    "Error: invalid F entry. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20102, "MSK_RES_ERR_HUGE_FIJ",
    "Error: huge F entry. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20103, "MSK_RES_ERR_INVALID_G",
    "Error: invalid g. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20150, "MSK_RES_ERR_INVALID_B",
    "Error: invalid b. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20400, "MSK_RES_ERR_DOMAIN_INVALID_INDEX",
    "Error: domain invalid index. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20401, "MSK_RES_ERR_DOMAIN_DIMENSION",
    "Error: domain dimension. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20402, "MSK_RES_ERR_DOMAIN_DIMENSION_PSD",
    "Error: domain dimension positive semidefinite. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20403, "MSK_RES_ERR_NOT_POWER_DOMAIN",
    "Error: not power domain. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20404, "MSK_RES_ERR_DOMAIN_POWER_INVALID_ALPHA",
    "Error: domain power invalid alpha. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20405, "MSK_RES_ERR_DOMAIN_POWER_NEGATIVE_ALPHA",
    "Error: domain power negative alpha. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20406, "MSK_RES_ERR_DOMAIN_POWER_NLEFT",
    "Error: domain power n left. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20500, "MSK_RES_ERR_AFE_INVALID_INDEX",
    "Error: affine expression invalid index. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20600, "MSK_RES_ERR_ACC_INVALID_INDEX",
    "Error: affine conic constraint invalid index. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20601, "MSK_RES_ERR_ACC_INVALID_ENTRY_INDEX",
    "Error: affine conic constraint invalid entry index. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20602, "MSK_RES_ERR_ACC_AFE_DOMAIN_MISMATCH",
    "Error: affine conic constraint affine expression domain mismatch. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20700, "MSK_RES_ERR_DJC_INVALID_INDEX",
    "Error: disjunctive constraint invalid index. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20701, "MSK_RES_ERR_DJC_UNSUPPORTED_DOMAIN_TYPE",
    "Error: disjunctive constraint unsupported domain type. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20702, "MSK_RES_ERR_DJC_AFE_DOMAIN_MISMATCH",
    "Error: disjunctive constraint affine expression domain mismatch. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20703, "MSK_RES_ERR_DJC_INVALID_TERM_SIZE",
    "Error: disjunctive constraint invalid term size. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20704, "MSK_RES_ERR_DJC_DOMAIN_TERMSIZE_MISMATCH",
    "Error: disjunctive constraint domain termsize mismatch. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 20705, "MSK_RES_ERR_DJC_TOTAL_NUM_TERMS_MISMATCH",
    "Error: disjunctive constraint total number terms mismatch. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 22000, "MSK_RES_ERR_UNDEF_SOLUTION",
    "Error: undefined solution. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 22010, "MSK_RES_ERR_NO_DOTY",
    "Error: no dot y. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 30000, "MSK_RES_ERR_SIM_PRECISION_BOOSTING_IS_UNVAILABLE",
    "Error: simplex precision boosting is unvailable. Some names have the spelling \"unvailable\"; keep it, since callers refer to the member names as written. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 30001, "MSK_RES_ERR_PRECISION_UNVAILABLE",
    "Error: precision unvailable. Some names have the spelling \"unvailable\"; keep it, since callers refer to the member names as written. Error codes from 20000 up belong to the affine expression, conic and disjunctive constraint interfaces." },
  { 100000, "MSK_RES_TRM_MAX_ITERATIONS",
    "Termination: maximum iterations. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100001, "MSK_RES_TRM_MAX_TIME",
    "Termination: maximum time. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100002, "MSK_RES_TRM_OBJECTIVE_RANGE",
    "Termination: objective range. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100006, "MSK_RES_TRM_STALL",
    "Termination: stall. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100007, "MSK_RES_TRM_USER_CALLBACK",
    "Termination: user callback. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100008, "MSK_RES_TRM_MIO_NUM_RELAXS",
    "Termination: mixed-integer optimizer number relaxs. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100009, "MSK_RES_TRM_MIO_NUM_BRANCHES",
    "Termination: mixed-integer optimizer number branches. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100015, "MSK_RES_TRM_NUM_MAX_NUM_INT_SOLUTIONS",
    "Termination: number maximum number integer solutions. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100020, "MSK_RES_TRM_MAX_NUM_SETBACKS",
    "Termination: maximum number setbacks. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100025, "MSK_RES_TRM_NUMERICAL_PROBLEM",
    "Termination: numerical problem. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100026, "MSK_RES_TRM_ILL_CONDITIONED_BASIS",
    "Termination: ill conditioned basis. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100027, "MSK_RES_TRM_LOST_RACE",
    "Termination: lost race. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100028, "MSK_RES_TRM_MAX_TICKS",
    "Termination: maximum ticks. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100030, "MSK_RES_TRM_INTERNAL",
    "Termination: internal. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100031, "MSK_RES_TRM_INTERNAL_STOP",
    "Termination: internal stop. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100032, "MSK_RES_TRM_SERVER_MAX_TIME",
    "Termination: server maximum time. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
  { 100033, "MSK_RES_TRM_SERVER_MAX_MEMORY",
    "Termination: server maximum memory. Termination codes say why a solve stopped early; they are not errors, and a solution may still be available." },
};

static const stub_codedesc *find_code(int32_t code) {
  size_t lo = 0, hi = sizeof codedesc_table / sizeof codedesc_table[0];
  while (lo < hi) {   /* the table is sorted by value */
    size_t mid = lo + (hi - lo) / 2;
    if (codedesc_table[mid].code == code) return &codedesc_table[mid];
    if (codedesc_table[mid].code < code) lo = mid + 1; else hi = mid;
  }
  return NULL;
}

/* rescodetype: ok 0, wrn 1, trm 2, err 3, unk 4 */
static int32_t response_class(int32_t r) {
  if (r == 0) return 0;
  if (r >= 1 && r <= 999) return 1;
  if (r >= 1000 && r <= 99999) return 3;
  if (r >= 100000) return 2;
  return 4;
}

int32_t MSK_XX_getresponseclass(int32_t r, int32_t *rc) {
  if (rc == NULL) return RES_ERR_NULL_POINTER;
  *rc = response_class(r);
  return RES_OK;
}

int32_t MSK_XX_getcodedesc(int32_t code, char *symname, char *str) {
  const stub_codedesc *d = find_code(code);
  char buf[64];
  if (d == NULL) {
    /* Unknown code: say so in the buffers, answer err_inv_rescode. */
    snprintf(buf, sizeof buf, "MSK_RES_UNKNOWN_%ld", (long)code);
    if (symname != NULL) copy_out(symname, buf);
    if (str != NULL) copy_out(str, "Unknown response code.");
    return RES_ERR_INV_RESCODE;
  }
  if (symname != NULL) copy_out(symname, d->symname);
  if (str != NULL) copy_out(str, d->desc);
  return RES_OK;
}

/* ------------------------------------------------------------------------------------------ */
/* Version, build, intro                                                                       */

int32_t MSK_XX_getversion(int32_t *major, int32_t *minor, int32_t *revision) {
  if (major == NULL || minor == NULL || revision == NULL) return RES_ERR_NULL_POINTER;
  *major = STUB_VERSION_MAJOR;
  *minor = STUB_VERSION_MINOR;
  *revision = STUB_VERSION_REVISION;
  return RES_OK;
}

int32_t MSK_XX_getbuildinfo(char *buildstate, char *builddate) {
  if (buildstate == NULL || builddate == NULL) return RES_ERR_NULL_POINTER;
  copy_out(buildstate, "stand-in (no optimizer; licence always refused)");
  copy_out(builddate, __DATE__ " " __TIME__);
  return RES_OK;
}

int32_t MSK_XX_echointro(void *env, int32_t longver) {
  stub_env *e = resolve_env(env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  env_logf(e, 0, "Optimizer stand-in library, version %d.%d.%d (build %s %s)\n",
           STUB_VERSION_MAJOR, STUB_VERSION_MINOR, STUB_VERSION_REVISION, __DATE__, __TIME__);
  if (longver) {
    env_logf(e, 0, "  Platform      : %d-bit, C stand-in built with the system BLAS/LAPACK\n",
             (int)(8 * sizeof(void *)));
    env_logf(e, 0, "  Does          : store tasks, write CBF files, dense and sparse linear algebra\n");
    env_logf(e, 0, "  Does not      : optimize; its licence server refuses every checkout\n");
    env_logf(e, 0, "  Licence path  : %s\n", e->licpath ? e->licpath : "(none)");
    env_logf(e, 0, "  Licence code  : %s\n", e->has_liccode ? "given" : "(none)");
    env_logf(e, 0, "  Licence wait  : %s, debug: %s\n", e->licwait ? "on" : "off",
             e->licdebug ? "on" : "off");
  }
  return RES_OK;
}

/* ------------------------------------------------------------------------------------------ */
/* Environment life cycle                                                                      */

int32_t MSK_XX_makeenv(void **env, const char *usrmemlog) {
  stub_env *e;
  if (env == NULL) return RES_ERR_NULL_POINTER;
  *env = NULL;
  e = (stub_env *)calloc(1, sizeof *e);
  if (e == NULL) return RES_ERR_SPACE;
  e->magic = STUB_ENV_MAGIC;
  if (usrmemlog != NULL && usrmemlog[0] != '\0') {
    e->memlog = fopen(usrmemlog, "w");
    if (e->memlog == NULL) {
      free(e);
      return RES_ERR_FILE_OPEN;
    }
    fprintf(e->memlog, "makeenv: environment %p\n", (void *)e);
    fflush(e->memlog);
  }
  *env = e;
  return RES_OK;
}

int32_t MSK_XX_deleteenv(void **env) {
  stub_env *e;
  int i;
  if (env == NULL) return RES_ERR_NULL_POINTER;
  if (*env == NULL) return RES_OK;  /* the default environment lives as long as the process */
  e = resolve_env(*env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  lock_streams();
  for (i = 0; i < STUB_NUM_STREAMS; ++i) {
    if (e->streams[i].file != NULL) fclose(e->streams[i].file);
    e->streams[i].file = NULL;
    e->streams[i].func = NULL;
    e->streams[i].handle = NULL;
  }
  if (e->memlog != NULL) {
    fprintf(e->memlog, "deleteenv: %lld native buffer(s) handed out, %lld freed\n",
            (long long)e->memlog_allocs, (long long)e->memlog_frees);
    fclose(e->memlog);
    e->memlog = NULL;
  }
  unlock_streams();
  free(e->licpath);
  e->magic = 0;
  free(e);
  *env = NULL;
  return RES_OK;
}

void MSK_XX_freeenv(void *env, void *mem) {
  stub_env *e = resolve_env(env);
  if (e != NULL && e->memlog != NULL && mem != NULL) {
    lock_streams();
    e->memlog_frees++;
    fprintf(e->memlog, "free %p\n", mem);
    fflush(e->memlog);
    unlock_streams();
  }
  free(mem);
}

/* ------------------------------------------------------------------------------------------ */
/* Stream links                                                                                */

int32_t MSK_XX_linkfunctoenvstream(void *env, int32_t whichstream, void *handle,
                                   stub_stream_cb func) {
  stub_env *e = resolve_env(env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (whichstream < 0 || whichstream >= STUB_NUM_STREAMS) return RES_ERR_INVALID_STREAM;
  lock_streams();
  e->streams[whichstream].func = func;
  e->streams[whichstream].handle = func ? handle : NULL;
  unlock_streams();
  return RES_OK;
}

int32_t MSK_XX_unlinkfuncfromenvstream(void *env, int32_t whichstream) {
  stub_env *e = resolve_env(env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (whichstream < 0 || whichstream >= STUB_NUM_STREAMS) return RES_ERR_INVALID_STREAM;
  lock_streams();
  e->streams[whichstream].func = NULL;
  e->streams[whichstream].handle = NULL;
  unlock_streams();
  return RES_OK;
}

/* Links (replacing any earlier file) the file to the stream; append != 0 keeps its contents.
 * An empty file name unlinks the stream's file. */
int32_t MSK_XX_linkfiletoenvstream(void *env, int32_t whichstream, const char *filename,
                                   int32_t append) {
  stub_env *e = resolve_env(env);
  FILE *f = NULL;
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (whichstream < 0 || whichstream >= STUB_NUM_STREAMS) return RES_ERR_INVALID_STREAM;
  if (filename == NULL) return RES_ERR_NULL_POINTER;
  if (filename[0] != '\0') {
    f = fopen(filename, append ? "a" : "w");
    if (f == NULL) return RES_ERR_FILE_OPEN;
  }
  lock_streams();
  if (e->streams[whichstream].file != NULL) fclose(e->streams[whichstream].file);
  e->streams[whichstream].file = f;
  unlock_streams();
  return RES_OK;
}

/* ------------------------------------------------------------------------------------------ */
/* Licence: settings stored, checkout always refused                                           */

static const char *feature_name(int32_t feature) {
  switch (feature) {
    case 0: return "pts";
    case 1: return "pton";
    default: return NULL;
  }
}

int32_t MSK_XX_putlicensecode(void *env, const int32_t *code) {
  stub_env *e = resolve_env(env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (code == NULL) {
    e->has_liccode = 0;
    memset(e->liccode, 0, sizeof e->liccode);
  } else {
    memcpy(e->liccode, code, sizeof e->liccode);
    e->has_liccode = 1;
  }
  return RES_OK;
}

int32_t MSK_XX_putlicensepath(void *env, const char *licensepath) {
  stub_env *e = resolve_env(env);
  char *p = NULL;
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (licensepath != NULL) {
    p = dup_string(licensepath);
    if (p == NULL) return RES_ERR_SPACE;
  }
  free(e->licpath);
  e->licpath = p;
  return RES_OK;
}

int32_t MSK_XX_putlicensewait(void *env, int32_t licwait) {
  stub_env *e = resolve_env(env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  e->licwait = licwait != 0;
  return RES_OK;
}

int32_t MSK_XX_putlicensedebug(void *env, int32_t licdebug) {
  stub_env *e = resolve_env(env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  e->licdebug = licdebug != 0;
  return RES_OK;
}

int32_t MSK_XX_checkoutlicense(void *env, int32_t feature) {
  stub_env *e = resolve_env(env);
  const char *name = feature_name(feature);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (name == NULL) return RES_ERR_IN_ARGUMENT;
  env_logf(e, 0, "Licence checkout of feature '%s' refused: the licence server of this "
                 "stand-in refuses every request (err_license_server, 1015).\n", name);
  return RES_ERR_LICENSE_SERVER;
}

int32_t MSK_XX_checkinlicense(void *env, int32_t feature) {
  stub_env *e = resolve_env(env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (feature_name(feature) == NULL) return RES_ERR_IN_ARGUMENT;
  return RES_OK;  /* nothing was ever checked out */
}

int32_t MSK_XX_checkinall(void *env) {
  return resolve_env(env) != NULL ? RES_OK : RES_ERR_NO_INIT_ENV;
}

int32_t MSK_XX_expirylicenses(void *env, int64_t *expiry) {
  stub_env *e = resolve_env(env);
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (expiry == NULL) return RES_ERR_NULL_POINTER;
  *expiry = 0;  /* no licence, so no expiry date */
  env_logf(e, 0, "Licence expiry query refused: the licence server of this stand-in refuses "
                 "every request (err_license_server, 1015).\n");
  return RES_ERR_LICENSE_SERVER;
}

int32_t MSK_XX_resetexpirylicenses(void *env) {
  return resolve_env(env) != NULL ? RES_OK : RES_ERR_NO_INIT_ENV;
}

int32_t MSK_XX_licensecleanup(void) { return RES_OK; }

/* ------------------------------------------------------------------------------------------ */
/* Batch optimize: each task is handed to stub_task_optimize (stubs/task.c), which refuses the
 * licence; the batch fills one termination code and one response code per task and answers
 * err_license_server. */

int32_t MSK_XX_optimizebatch(void *env, int32_t israce, double maxtime, int32_t numthreads,
                             int64_t numtask, void **task, int32_t *trmcode, int32_t *rcode) {
  stub_env *e = resolve_env(env);
  int64_t i, refused = 0;
  (void)israce; (void)maxtime; (void)numthreads;  /* nothing runs, so nothing to schedule */
  if (e == NULL) return RES_ERR_NO_INIT_ENV;
  if (numtask < 0) return RES_ERR_IN_ARGUMENT;
  if (numtask > 0 && (task == NULL || trmcode == NULL || rcode == NULL))
    return RES_ERR_NULL_POINTER;
  for (i = 0; i < numtask; ++i) {
    trmcode[i] = RES_OK;
    if (task[i] == NULL) {
      rcode[i] = RES_ERR_NULL_TASK;
    } else {
      rcode[i] = stub_task_optimize(task[i], &trmcode[i]);
      if (rcode[i] == RES_ERR_LICENSE_SERVER) ++refused;
    }
  }
  env_logf(e, 0, "Batch optimize of %lld task(s) refused: the licence server of this stand-in "
                 "refuses every request (err_license_server, 1015); %lld task(s) refused.\n",
           (long long)numtask, (long long)refused);
  return RES_ERR_LICENSE_SERVER;
}

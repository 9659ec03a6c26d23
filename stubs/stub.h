/* Stand-in for the native optimizer library (mosekxx12_0): shared declarations of the
 * replacement's C files. It never optimizes: its licence server always refuses. */
#ifndef STUB_H
#define STUB_H
#include <stdint.h>
#include <stdio.h>

/* Response codes used by the stand-in (values from src/Enums.RescodeToVariabletype.cs, enum rescode). */
#define RES_OK                        0
#define RES_ERR_LICENSE_SERVER        1015
#define RES_ERR_SPACE                 1051
#define RES_ERR_FILE_OPEN             1052
#define RES_ERR_FILE_WRITE            1054
#define RES_ERR_DATA_FILE_EXT         1055
#define RES_ERR_NULL_TASK             1061
#define RES_ERR_INVALID_STREAM        1062
#define RES_ERR_NULL_POINTER          1065
#define RES_ERR_ARGUMENT_LENNEQ       1197
#define RES_ERR_ARGUMENT_DIMENSION    1201
#define RES_ERR_INDEX_IS_TOO_SMALL    1203
#define RES_ERR_INDEX_IS_TOO_LARGE    1204
#define RES_ERR_PARAM_NAME            1206
#define RES_ERR_PARAM_NAME_DOU        1207
#define RES_ERR_PARAM_NAME_INT        1208
#define RES_ERR_PARAM_NAME_STR        1209
#define RES_ERR_INDEX                 1235
#define RES_ERR_INVALID_FORMAT_TYPE   1283
#define RES_ERR_INVALID_COMPRESSION   1800
#define RES_ERR_CBF_UNSUPPORTED       7123
#define RES_ERR_FIXING_NOT_POSSIBLE   7821
#define RES_ERR_SERVER_CONNECT        8000
#define RES_ERR_UNDEF_SOLUTION        22000
/* (either C file may add the further codes it answers here, with their src/Enums.RescodeToVariabletype.cs values) */

/* Further codes answered by stubs/task.c (values from src/Enums.RescodeToVariabletype.cs). */
#define RES_ERR_UNKNOWN               1050
#define RES_ERR_DIMENSION_SPECIFICATION 1082
#define RES_ERR_ARGUMENT_TYPE         1198
#define RES_ERR_PARAM_INDEX           1210
#define RES_ERR_PARAM_VALUE_STR       1217
#define RES_ERR_INF_DOU_INDEX         1219
#define RES_ERR_INF_INT_INDEX         1220
#define RES_ERR_INF_LINT_INDEX        1225
#define RES_ERR_INVALID_WHICHSOL      1228
#define RES_ERR_INV_APTRE             1253
#define RES_ERR_INV_BK                1255
#define RES_ERR_INV_VAR_TYPE          1258
#define RES_ERR_CONE_INDEX            1300
#define RES_ERR_INVALID_OBJECTIVE_SENSE 1445
#define RES_ERR_SYM_MAT_INVALID       1480
#define RES_ERR_NEGATIVE_APPEND       1578
#define RES_ERR_API_ARRAY_TOO_SMALL   3001
#define RES_ERR_BAR_VAR_DIM           3920
#define RES_ERR_SYM_MAT_INVALID_ROW_INDEX 3940
#define RES_ERR_SYM_MAT_INVALID_COL_INDEX 3941
#define RES_ERR_SYM_MAT_NOT_LOWER_TRINGULAR 3942
#define RES_ERR_DOMAIN_INVALID_INDEX  20400
#define RES_ERR_DOMAIN_DIMENSION      20401
#define RES_ERR_DOMAIN_DIMENSION_PSD  20402
#define RES_ERR_DOMAIN_POWER_INVALID_ALPHA 20404
#define RES_ERR_DOMAIN_POWER_NEGATIVE_ALPHA 20405
#define RES_ERR_DOMAIN_POWER_NLEFT    20406
#define RES_ERR_AFE_INVALID_INDEX     20500
#define RES_ERR_ACC_INVALID_INDEX     20600
#define RES_ERR_ACC_AFE_DOMAIN_MISMATCH 20602
#define RES_ERR_DJC_INVALID_INDEX     20700
#define RES_ERR_DJC_AFE_DOMAIN_MISMATCH 20702
#define RES_ERR_DJC_DOMAIN_TERMSIZE_MISMATCH 20704
#define RES_ERR_DJC_TOTAL_NUM_TERMS_MISMATCH 20705

/* The stream callback: handle given at link time, then the UTF-8 message. */
typedef void (*stub_stream_cb)(void *handle, const char *utf8);

/* One output stream: a linked callback and/or a linked file. */
typedef struct {
  stub_stream_cb func;
  void *handle;
  FILE *file;
} stub_stream;

#define STUB_NUM_STREAMS 4   /* streamtype: log 0, msg 1, err 2, wrn 3 */

/* Writes msg to the stream (callback and file); returns 1 if anything received it. */
int stub_stream_write(stub_stream *s, const char *msg);

/* Writes msg to the env's stream `which` (env may be NULL: the process-wide default env). */
void stub_env_log(void *env, int which, const char *msg);

/* Further codes answered by stubs/env.c and stubs/linalg.c (values from src/Enums.RescodeToVariabletype.cs). */
#define RES_ERR_NULL_ENV              1060
#define RES_ERR_NO_INIT_ENV           1063
#define RES_ERR_IN_ARGUMENT           1200
#define RES_ERR_INV_RESCODE           1261
#define RES_ERR_NAN_IN_DOUBLE_DATA    1450
#define RES_ERR_LAU_SINGULAR_MATRIX   7000
#define RES_ERR_LAU_NOT_POSITIVE_DEFINITE 7001
#define RES_ERR_LAU_INVALID_LOWER_TRIANGULAR_MATRIX 7002
#define RES_ERR_LAU_UNKNOWN           7005
#define RES_ERR_LAU_ARG_M             7010
#define RES_ERR_LAU_ARG_N             7011
#define RES_ERR_LAU_ARG_K             7012
#define RES_ERR_LAU_ARG_TRANSA        7015
#define RES_ERR_LAU_ARG_TRANSB        7016
#define RES_ERR_LAU_ARG_UPLO          7017
#define RES_ERR_LAU_ARG_TRANS         7018
#define RES_ERR_LAU_INVALID_SPARSE_SYMMETRIC_MATRIX 7019

/* Provided by stubs/task.c, called by MSK_XX_optimizebatch in stubs/env.c: runs what
 * MSK_XX_optimize does for one task (the licence is refused: logs one line to the task's log
 * stream, sets *trmcode, returns err_license_server). */
int32_t stub_task_optimize(void *task, int32_t *trmcode);

#endif

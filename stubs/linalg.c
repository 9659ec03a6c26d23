/* Stand-in for the native optimizer library: the linear algebra functions.
 *
 * What it does: dense axpy, dot, gemv, gemm, syrk, potrf, syeig and syevd on matrices stored
 * by rows (as src/evnerel.LinAlg.cs describes), handed on to the system BLAS/LAPACK (reference
 * Fortran interface, column-major: each call below translates the row-major data by swapping
 * transposes and triangles); a small sparse Cholesky factorization (left-looking, with a
 * minimum-degree or the identity ordering) and the sparse triangular solve that goes with it.
 *
 * What it does not do: it never optimizes (the licence server of this stand-in always
 * refuses), and it runs single-threaded (numthreads is ignored). */
#include <math.h>
#include <stddef.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "stub.h"

/* From stubs/env.c: a buffer handed to the caller (who frees it with MSK_XX_freeenv). */
__attribute__((visibility("hidden")))
void *stub_env_alloc(void *env, size_t bytes, const char *what);

/* ------------------------------------------------------------------------------------------ */
/* System BLAS/LAPACK (Fortran interface; the trailing size_t are the hidden character lengths) */

extern void daxpy_(const int *n, const double *alpha, const double *x, const int *incx,
                   double *y, const int *incy);
extern double ddot_(const int *n, const double *x, const int *incx, const double *y,
                    const int *incy);
extern void dgemv_(const char *trans, const int *m, const int *n, const double *alpha,
                   const double *a, const int *lda, const double *x, const int *incx,
                   const double *beta, double *y, const int *incy, size_t ltrans);
extern void dgemm_(const char *transa, const char *transb, const int *m, const int *n,
                   const int *k, const double *alpha, const double *a, const int *lda,
                   const double *b, const int *ldb, const double *beta, double *c,
                   const int *ldc, size_t ltransa, size_t ltransb);
extern void dsyrk_(const char *uplo, const char *trans, const int *n, const int *k,
                   const double *alpha, const double *a, const int *lda, const double *beta,
                   double *c, const int *ldc, size_t luplo, size_t ltrans);
extern void dpotrf_(const char *uplo, const int *n, double *a, const int *lda, int *info,
                    size_t luplo);
extern void dsyev_(const char *jobz, const char *uplo, const int *n, double *a, const int *lda,
                   double *w, double *work, const int *lwork, int *info, size_t ljobz,
                   size_t luplo);
extern void dsyevd_(const char *jobz, const char *uplo, const int *n, double *a, const int *lda,
                    double *w, double *work, const int *lwork, int *iwork, const int *liwork,
                    int *info, size_t ljobz, size_t luplo);

/* enum values from src/Enums.RescodeToVariabletype.cs */
#define TRANSPOSE_NO  0
#define TRANSPOSE_YES 1
#define UPLO_LO       0
#define UPLO_UP       1
/* orderingtype (src/evnerel.cs): none = 5 keeps the given order; the others (free,
 * appminloc, experimental, try_graphpar, force_graphpar) get the minimum-degree ordering. */
#define ORDERING_FREE 0
#define ORDERING_NONE 5

static int imax1(int a) { return a > 1 ? a : 1; }

/* A row-major triangle is the other triangle of the same array read column-major. */
static const char *col_major_uplo(int32_t uplo) { return uplo == UPLO_LO ? "U" : "L"; }

/* ------------------------------------------------------------------------------------------ */
/* Dense: y = alpha*x + y, x'y                                                                 */

int32_t MSK_XX_axpy(void *env, int32_t n, double alpha, const double *x, double *y) {
  const int one = 1;
  (void)env;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  if (n == 0) return RES_OK;
  if (x == NULL || y == NULL) return RES_ERR_NULL_POINTER;
  daxpy_(&n, &alpha, x, &one, y, &one);
  return RES_OK;
}

int32_t MSK_XX_dot(void *env, int32_t n, const double *x, const double *y, double *xty) {
  const int one = 1;
  (void)env;
  if (xty == NULL) return RES_ERR_NULL_POINTER;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  *xty = 0.0;
  if (n == 0) return RES_OK;
  if (x == NULL || y == NULL) return RES_ERR_NULL_POINTER;
  *xty = ddot_(&n, x, &one, y, &one);
  return RES_OK;
}

/* y = alpha*op(A)*x + beta*y, A m by n stored by rows; op(A) = A (x: n, y: m) or A' (x: m,
 * y: n). The row-major A is the column-major n by m matrix A', so the BLAS transpose flips. */
int32_t MSK_XX_gemv(void *env, int32_t transa, int32_t m, int32_t n, double alpha,
                    const double *a, const double *x, double beta, double *y) {
  const int one = 1;
  int ylen, lda;
  (void)env;
  if (transa != TRANSPOSE_NO && transa != TRANSPOSE_YES) return RES_ERR_LAU_ARG_TRANSA;
  if (m < 0) return RES_ERR_LAU_ARG_M;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  ylen = transa == TRANSPOSE_NO ? m : n;
  if (ylen == 0) return RES_OK;
  if (y == NULL || ((size_t)m * (size_t)n > 0 && (a == NULL || x == NULL)))
    return RES_ERR_NULL_POINTER;
  if ((transa == TRANSPOSE_NO ? n : m) == 0) {  /* empty op(A): y = beta*y (BLAS skips it) */
    int i;
    for (i = 0; i < ylen; ++i) y[i] = beta == 0.0 ? 0.0 : beta * y[i];
    return RES_OK;
  }
  lda = imax1(n);
  dgemv_(transa == TRANSPOSE_NO ? "T" : "N", &n, &m, &alpha, a, &lda, x, &one, &beta, y, &one,
         1);
  return RES_OK;
}

/* C = alpha*op(A)*op(B) + beta*C, all stored by rows: op(A) m by k (A is m by k, or k by m when
 * transposed), op(B) k by n (B is k by n, or n by k), C m by n. In column-major terms this is
 * C' = op(B)'*op(A)', so the BLAS call takes B first and the sizes n, m, k. */
int32_t MSK_XX_gemm(void *env, int32_t transa, int32_t transb, int32_t m, int32_t n, int32_t k,
                    double alpha, const double *a, const double *b, double beta, double *c) {
  int lda, ldb, ldc;
  (void)env;
  if (transa != TRANSPOSE_NO && transa != TRANSPOSE_YES) return RES_ERR_LAU_ARG_TRANSA;
  if (transb != TRANSPOSE_NO && transb != TRANSPOSE_YES) return RES_ERR_LAU_ARG_TRANSB;
  if (m < 0) return RES_ERR_LAU_ARG_M;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  if (k < 0) return RES_ERR_LAU_ARG_K;
  if (m == 0 || n == 0) return RES_OK;
  if (c == NULL || (k > 0 && (a == NULL || b == NULL))) return RES_ERR_NULL_POINTER;
  lda = imax1(transa == TRANSPOSE_NO ? k : m);
  ldb = imax1(transb == TRANSPOSE_NO ? n : k);
  ldc = imax1(n);
  dgemm_(transb == TRANSPOSE_NO ? "N" : "T", transa == TRANSPOSE_NO ? "N" : "T", &n, &m, &k,
         &alpha, b, &ldb, a, &lda, &beta, c, &ldc, 1, 1);
  return RES_OK;
}

/* C = alpha*A*A' + beta*C (trans no: A n by k) or C = alpha*A'*A + beta*C (trans yes: A k by n),
 * stored by rows; only the uplo triangle of the n by n C is read and written. */
int32_t MSK_XX_syrk(void *env, int32_t uplo, int32_t trans, int32_t n, int32_t k, double alpha,
                    const double *a, double beta, double *c) {
  int lda, ldc;
  (void)env;
  if (uplo != UPLO_LO && uplo != UPLO_UP) return RES_ERR_LAU_ARG_UPLO;
  if (trans != TRANSPOSE_NO && trans != TRANSPOSE_YES) return RES_ERR_LAU_ARG_TRANS;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  if (k < 0) return RES_ERR_LAU_ARG_K;
  if (n == 0) return RES_OK;
  if (c == NULL || (k > 0 && a == NULL)) return RES_ERR_NULL_POINTER;
  /* Row-major A (n by k) is column-major A' (k by n): A*A' = (A')'*(A') -> BLAS "T", lda k.
   * Row-major A (k by n) is column-major A' (n by k): A'*A = (A')*(A')' -> BLAS "N", lda n. */
  lda = imax1(trans == TRANSPOSE_NO ? k : n);
  ldc = imax1(n);
  dsyrk_(col_major_uplo(uplo), trans == TRANSPOSE_NO ? "T" : "N", &n, &k, &alpha, a, &lda, &beta,
         c, &ldc, 1, 1);
  return RES_OK;
}

/* Cholesky factor of the n by n symmetric positive definite A stored by rows, in place:
 * uplo lo: the lower triangle becomes L with A = L*L'; uplo up: the upper triangle becomes U
 * with A = U'*U. The other triangle is left as given. Not positive definite ->
 * err_lau_not_positive_definite (a is then partly overwritten). */
int32_t MSK_XX_potrf(void *env, int32_t uplo, int32_t n, double *a) {
  int lda, info = 0;
  (void)env;
  if (uplo != UPLO_LO && uplo != UPLO_UP) return RES_ERR_LAU_ARG_UPLO;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  if (n == 0) return RES_OK;
  if (a == NULL) return RES_ERR_NULL_POINTER;
  lda = imax1(n);
  dpotrf_(col_major_uplo(uplo), &n, a, &lda, &info, 1);
  if (info > 0) return RES_ERR_LAU_NOT_POSITIVE_DEFINITE;
  if (info < 0) return RES_ERR_LAU_UNKNOWN;
  return RES_OK;
}

static void transpose_square(int n, double *a) {
  int i, j;
  for (i = 0; i < n; ++i)
    for (j = i + 1; j < n; ++j) {
      double t = a[(size_t)i * n + j];
      a[(size_t)i * n + j] = a[(size_t)j * n + i];
      a[(size_t)j * n + i] = t;
    }
}

/* Shared by syeig (eigenvalues only, a untouched) and syevd (a overwritten by eigenvectors). */
static int32_t sym_eigen(int32_t uplo, int32_t n, double *a, double *w, int vectors) {
  int lda, info = 0, lwork = -1, liwork = -1, iwq = 0;
  double wq = 0.0, *work;
  int *iwork = NULL;
  const char *jobz = vectors ? "V" : "N";
  const char *ul = col_major_uplo(uplo);
  if (uplo != UPLO_LO && uplo != UPLO_UP) return RES_ERR_LAU_ARG_UPLO;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  if (n == 0) return RES_OK;
  if (a == NULL || w == NULL) return RES_ERR_NULL_POINTER;
  lda = imax1(n);
  if (vectors) {
    dsyevd_(jobz, ul, &n, a, &lda, w, &wq, &lwork, &iwq, &liwork, &info, 1, 1);  /* query */
    if (info != 0) return RES_ERR_LAU_UNKNOWN;
    lwork = (int)wq;
    liwork = iwq > 1 ? iwq : 1;
    work = (double *)malloc(sizeof(double) * (size_t)(lwork > 1 ? lwork : 1));
    iwork = (int *)malloc(sizeof(int) * (size_t)liwork);
    if (work == NULL || iwork == NULL) { free(work); free(iwork); return RES_ERR_SPACE; }
    dsyevd_(jobz, ul, &n, a, &lda, w, work, &lwork, iwork, &liwork, &info, 1, 1);
    free(work);
    free(iwork);
    if (info != 0) return RES_ERR_LAU_UNKNOWN;
    /* LAPACK leaves eigenvector j in column j of the column-major array, i.e. in row j of the
     * row-major one; transpose so that column j (stored by rows) is eigenvector j:
     * A = V*diag(w)*V' with V the returned a. */
    transpose_square(n, a);
  } else {
    double *copy = (double *)malloc(sizeof(double) * (size_t)n * (size_t)n);
    if (copy == NULL) return RES_ERR_SPACE;
    memcpy(copy, a, sizeof(double) * (size_t)n * (size_t)n);
    dsyev_(jobz, ul, &n, copy, &lda, w, &wq, &lwork, &info, 1, 1);  /* workspace query */
    if (info == 0) {
      lwork = (int)wq;
      if (lwork < 3 * n) lwork = 3 * n;
      work = (double *)malloc(sizeof(double) * (size_t)lwork);
      if (work == NULL) { free(copy); return RES_ERR_SPACE; }
      dsyev_(jobz, ul, &n, copy, &lda, w, work, &lwork, &info, 1, 1);
      free(work);
    }
    free(copy);
    if (info != 0) return RES_ERR_LAU_UNKNOWN;
  }
  return RES_OK;
}

/* Eigenvalues (ascending) of the symmetric n by n A, whose uplo triangle (stored by rows) is
 * read, into w; a is left unchanged. */
int32_t MSK_XX_syeig(void *env, int32_t uplo, int32_t n, const double *a, double *w) {
  (void)env;
  return sym_eigen(uplo, n, (double *)a, w, 0);
}

/* Eigenvalues (ascending) into w and eigenvectors into a: column j of a (stored by rows) is
 * the unit eigenvector of w[j], so A = a*diag(w)*a'. Only the uplo triangle of A is read. */
int32_t MSK_XX_syevd(void *env, int32_t uplo, int32_t n, double *a, double *w) {
  (void)env;
  return sym_eigen(uplo, n, a, w, 1);
}

/* ------------------------------------------------------------------------------------------ */
/* Sparse Cholesky
 *
 * Input: the lower triangle of the symmetric n by n A, column-wise: column j holds anzc[j]
 * entries asubc[aptrc[j] + t], avalc[aptrc[j] + t] (t < anzc[j]) with row index >= j; entries
 * given twice are added. Upper-triangle entries, negative counts or out-of-range rows give
 * err_lau_invalid_sparse_symmetric_matrix.
 *
 * Output (native buffers, freed with MSK_XX_freeenv):
 *   perm[k]   the original index of the k-th pivot: (P A P')[k][l] = A[perm[k]][perm[l]];
 *   L         lower triangular, column-wise: column j has lnzc[j] entries from lptrc[j] in
 *             lsubc (row indices in pivot order, ascending, the first is j: the diagonal) and
 *             lvalc; lensubnval entries in all;
 *   diag[k]   what was added to the k-th pivot, so that P A P' + diag(diag) = L L'.
 * A pivot d (the k-th diagonal after elimination) with |d| <= tolsingular * s, where s is the
 * largest |A[i][i]| (1 if all are 0), counts as singular: it is raised to tolsingular * s and
 * diag[k] records the amount added (all other diag[k] are 0). A pivot below -tolsingular * s
 * means A is not positive semidefinite: err_lau_not_positive_definite; with tolsingular <= 0 a
 * zero pivot gives err_lau_singular_matrix.
 * ordermethod: orderingtype none (5) keeps the given order (perm = identity); the other values
 * 0..4 get a minimum-degree ordering. numthreads is ignored.
 *
 * To solve A x = b: c[k] = b[perm[k]]; sparsetriangularsolvedense(no, c) solves L y = c;
 * sparsetriangularsolvedense(yes, y) solves L' z = y; x[perm[k]] = z[k]. */

typedef struct {
  int *v;
  int len, cap;
} ivec;

static int ivec_push(ivec *a, int x) {
  if (a->len == a->cap) {
    int cap = a->cap ? 2 * a->cap : 4;
    int *v = (int *)realloc(a->v, sizeof(int) * (size_t)cap);
    if (v == NULL) return 0;
    a->v = v;
    a->cap = cap;
  }
  a->v[a->len++] = x;
  return 1;
}

static int cmp_int(const void *p, const void *q) {
  int a = *(const int *)p, b = *(const int *)q;
  return (a > b) - (a < b);
}

/* Minimum-degree ordering on the explicit elimination graph (ties: lowest index). */
static int32_t min_degree_order(int n, const int32_t *anzc, const int64_t *aptrc,
                                const int32_t *asubc, int *perm) {
  ivec *adj = (ivec *)calloc((size_t)n, sizeof(ivec));
  char *gone = (char *)calloc((size_t)n, 1);
  int *mark = (int *)malloc(sizeof(int) * (size_t)n);
  int32_t res = RES_OK;
  int i, j, step;
  if (adj == NULL || gone == NULL || mark == NULL) { res = RES_ERR_SPACE; goto done; }
  for (i = 0; i < n; ++i) mark[i] = -1;
  /* the symmetric pattern, without the diagonal and without repeats */
  for (j = 0; j < n; ++j) {
    int64_t p;
    for (p = aptrc[j]; p < aptrc[j] + anzc[j]; ++p) {
      int r = asubc[p];
      if (r != j) {
        if (!ivec_push(&adj[r], j) || !ivec_push(&adj[j], r)) { res = RES_ERR_SPACE; goto done; }
      }
    }
  }
  for (i = 0; i < n; ++i) {
    int t, len = 0;
    for (t = 0; t < adj[i].len; ++t) {
      int u = adj[i].v[t];
      if (mark[u] != i) { mark[u] = i; adj[i].v[len++] = u; }
    }
    adj[i].len = len;
  }
  for (i = 0; i < n; ++i) mark[i] = -1;
  for (step = 0; step < n; ++step) {
    int v = -1, t;
    for (i = 0; i < n; ++i)
      if (!gone[i] && (v < 0 || adj[i].len < adj[v].len)) v = i;
    perm[step] = v;
    gone[v] = 1;
    /* eliminating v joins its neighbours into a clique */
    for (t = 0; t < adj[v].len; ++t) {
      int u = adj[v].v[t], s, len = 0;
      mark[u] = 1;
      for (s = 0; s < adj[u].len; ++s) {
        int w = adj[u].v[s];
        if (w != v) { adj[u].v[len++] = w; mark[w] = 1; }
      }
      adj[u].len = len;
      for (s = 0; s < adj[v].len; ++s) {
        int w = adj[v].v[s];
        if (mark[w] != 1) {
          mark[w] = 1;
          if (!ivec_push(&adj[u], w)) { res = RES_ERR_SPACE; goto done; }
        }
      }
      /* reset marks of u's list for the next neighbour */
      for (s = 0; s < adj[u].len; ++s) mark[adj[u].v[s]] = -1;
      mark[u] = -1;
    }
  }
done:
  if (adj != NULL) {
    for (i = 0; i < n; ++i) free(adj[i].v);
    free(adj);
  }
  free(gone);
  free(mark);
  return res;
}

int32_t MSK_XX_computesparsecholesky(void *env, int32_t numthreads, int32_t ordermethod,
                                     double tolsingular, int32_t n, const int32_t *anzc,
                                     const int64_t *aptrc, const int32_t *asubc,
                                     const double *avalc, int32_t **perm_out,
                                     double **diag_out, int32_t **lnzc_out,
                                     int64_t **lptrc_out, int64_t *lensubnval_out,
                                     int32_t **lsubc_out, double **lvalc_out) {
  int32_t res = RES_OK;
  int i, j;
  int *perm = NULL, *iperm = NULL;
  int64_t *cptr = NULL;      /* permuted lower A, column-wise */
  int *crow = NULL, *fill = NULL;
  double *cval = NULL;
  int64_t nnz = 0;
  double scale = 0.0, thr;
  /* L while it grows */
  int64_t *lp = NULL, lcap = 0, llen = 0;
  int *lnz = NULL, *li = NULL;
  double *lx = NULL, *w = NULL, *dadd = NULL;
  int *head = NULL, *next = NULL, *mark = NULL, *pattern = NULL;
  int64_t *pos = NULL;
  (void)numthreads;

  if (perm_out == NULL || diag_out == NULL || lnzc_out == NULL || lptrc_out == NULL ||
      lensubnval_out == NULL || lsubc_out == NULL || lvalc_out == NULL)
    return RES_ERR_NULL_POINTER;
  *perm_out = NULL; *diag_out = NULL; *lnzc_out = NULL; *lptrc_out = NULL;
  *lsubc_out = NULL; *lvalc_out = NULL; *lensubnval_out = 0;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  if (ordermethod < ORDERING_FREE || ordermethod > ORDERING_NONE) return RES_ERR_IN_ARGUMENT;
  if (n > 0 && (anzc == NULL || aptrc == NULL)) return RES_ERR_NULL_POINTER;

  /* check the input */
  for (j = 0; j < n; ++j) {
    int64_t p;
    if (anzc[j] < 0 || aptrc[j] < 0) return RES_ERR_LAU_INVALID_SPARSE_SYMMETRIC_MATRIX;
    if (anzc[j] > 0 && (asubc == NULL || avalc == NULL)) return RES_ERR_NULL_POINTER;
    for (p = aptrc[j]; p < aptrc[j] + anzc[j]; ++p) {
      if (asubc[p] < j || asubc[p] >= n) return RES_ERR_LAU_INVALID_SPARSE_SYMMETRIC_MATRIX;
      if (isnan(avalc[p]) || isinf(avalc[p])) return RES_ERR_NAN_IN_DOUBLE_DATA;
      if (asubc[p] == j && fabs(avalc[p]) > scale) scale = fabs(avalc[p]);
    }
    nnz += anzc[j];
  }
  if (scale == 0.0) scale = 1.0;
  thr = tolsingular > 0.0 ? tolsingular * scale : 0.0;

#define ALLOC(p, type, count) \
  do { if (((p) = (type *)malloc(sizeof(type) * ((size_t)(count) + 1))) == NULL) { \
         res = RES_ERR_SPACE; goto cleanup; } } while (0)

  ALLOC(perm, int, n);
  ALLOC(iperm, int, n);
  if (ordermethod == ORDERING_NONE) {
    for (i = 0; i < n; ++i) perm[i] = i;
  } else {
    res = min_degree_order(n, anzc, aptrc, asubc, perm);
    if (res != RES_OK) goto cleanup;
  }
  for (i = 0; i < n; ++i) iperm[perm[i]] = i;

  /* P A P', lower triangle, column-wise */
  ALLOC(cptr, int64_t, n + 1);
  ALLOC(fill, int, n);
  ALLOC(crow, int, nnz);
  ALLOC(cval, double, nnz);
  for (i = 0; i <= n; ++i) cptr[i] = 0;
  for (j = 0; j < n; ++j) {
    int64_t p;
    for (p = aptrc[j]; p < aptrc[j] + anzc[j]; ++p) {
      int a = iperm[asubc[p]], b = iperm[j];
      cptr[(a < b ? a : b) + 1]++;
    }
  }
  for (i = 0; i < n; ++i) { cptr[i + 1] += cptr[i]; fill[i] = 0; }
  for (j = 0; j < n; ++j) {
    int64_t p;
    for (p = aptrc[j]; p < aptrc[j] + anzc[j]; ++p) {
      int a = iperm[asubc[p]], b = iperm[j];
      int c = a < b ? a : b, r = a < b ? b : a;
      int64_t q = cptr[c] + fill[c]++;
      crow[q] = r;
      cval[q] = avalc[p];
    }
  }

  /* left-looking factorization: column j gathers A(j:n, j) and, for every earlier column k with
   * L(j,k) != 0, subtracts L(j:n,k)*L(j,k); head[j] lists those columns (next[] links them,
   * pos[k] is the position of the first entry of column k with row >= j). */
  ALLOC(lp, int64_t, n);
  ALLOC(lnz, int, n);
  ALLOC(w, double, n);
  ALLOC(dadd, double, n);
  ALLOC(head, int, n);
  ALLOC(next, int, n);
  ALLOC(pos, int64_t, n);
  ALLOC(mark, int, n);
  ALLOC(pattern, int, n);
  for (i = 0; i < n; ++i) { w[i] = 0.0; head[i] = -1; mark[i] = -1; dadd[i] = 0.0; }
  lcap = nnz + n + 16;
  ALLOC(li, int, lcap);
  ALLOC(lx, double, lcap);

  for (j = 0; j < n; ++j) {
    int np = 0, k, t;
    int64_t p;
    double d, ljj;
    for (p = cptr[j]; p < cptr[j + 1]; ++p) {
      int r = crow[p];
      w[r] += cval[p];
      if (r > j && mark[r] != j) { mark[r] = j; pattern[np++] = r; }
    }
    k = head[j];
    while (k >= 0) {
      int nextk = next[k];
      int64_t q = pos[k], end = lp[k] + lnz[k];
      double ljk = lx[q];
      for (; q < end; ++q) {
        int r = li[q];
        w[r] -= lx[q] * ljk;
        if (r > j && mark[r] != j) { mark[r] = j; pattern[np++] = r; }
      }
      pos[k]++;
      if (pos[k] < end) {  /* move column k to the list of its next row */
        int r = li[pos[k]];
        next[k] = head[r];
        head[r] = k;
      }
      k = nextk;
    }
    head[j] = -1;

    d = w[j];
    if (d <= thr) {
      if (thr > 0.0 && d >= -thr) {
        dadd[j] = thr - d;
        d = thr;
      } else {
        res = (d < 0.0 && d < -thr) ? RES_ERR_LAU_NOT_POSITIVE_DEFINITE
                                    : RES_ERR_LAU_SINGULAR_MATRIX;
        goto cleanup;
      }
    }
    ljj = sqrt(d);

    if (llen + np + 1 > lcap) {
      int64_t cap = 2 * lcap + np + 1;
      int *li2 = (int *)realloc(li, sizeof(int) * (size_t)cap);
      double *lx2;
      if (li2 == NULL) { res = RES_ERR_SPACE; goto cleanup; }
      li = li2;
      lx2 = (double *)realloc(lx, sizeof(double) * (size_t)cap);
      if (lx2 == NULL) { res = RES_ERR_SPACE; goto cleanup; }
      lx = lx2;
      lcap = cap;
    }
    qsort(pattern, (size_t)np, sizeof(int), cmp_int);
    lp[j] = llen;
    lnz[j] = np + 1;
    li[llen] = j;
    lx[llen] = ljj;
    for (t = 0; t < np; ++t) {
      int r = pattern[t];
      li[llen + 1 + t] = r;
      lx[llen + 1 + t] = w[r] / ljj;
      w[r] = 0.0;
    }
    w[j] = 0.0;
    llen += np + 1;
    if (np > 0) {
      pos[j] = lp[j] + 1;
      next[j] = head[pattern[0]];
      head[pattern[0]] = j;
    }
  }

  /* hand out the results */
  {
    int32_t *o_perm = (int32_t *)stub_env_alloc(env, sizeof(int32_t) * (size_t)n, "perm");
    double *o_diag = (double *)stub_env_alloc(env, sizeof(double) * (size_t)n, "diag");
    int32_t *o_lnzc = (int32_t *)stub_env_alloc(env, sizeof(int32_t) * (size_t)n, "lnzc");
    int64_t *o_lptrc = (int64_t *)stub_env_alloc(env, sizeof(int64_t) * (size_t)n, "lptrc");
    int32_t *o_lsubc = (int32_t *)stub_env_alloc(env, sizeof(int32_t) * (size_t)llen, "lsubc");
    double *o_lvalc = (double *)stub_env_alloc(env, sizeof(double) * (size_t)llen, "lvalc");
    int64_t p;
    if (!o_perm || !o_diag || !o_lnzc || !o_lptrc || !o_lsubc || !o_lvalc) {
      free(o_perm); free(o_diag); free(o_lnzc); free(o_lptrc); free(o_lsubc); free(o_lvalc);
      res = RES_ERR_SPACE;
      goto cleanup;
    }
    for (i = 0; i < n; ++i) {
      o_perm[i] = perm[i];
      o_diag[i] = dadd[i];
      o_lnzc[i] = lnz[i];
      o_lptrc[i] = lp[i];
    }
    for (p = 0; p < llen; ++p) {
      o_lsubc[p] = li[p];
      o_lvalc[p] = lx[p];
    }
    *perm_out = o_perm; *diag_out = o_diag; *lnzc_out = o_lnzc; *lptrc_out = o_lptrc;
    *lsubc_out = o_lsubc; *lvalc_out = o_lvalc; *lensubnval_out = llen;
  }
#undef ALLOC

cleanup:
  free(perm); free(iperm); free(cptr); free(crow); free(fill); free(cval);
  free(lp); free(lnz); free(li); free(lx); free(w); free(dadd);
  free(head); free(next); free(pos); free(mark); free(pattern);
  return res;
}

/* Solves L x = b (transposed no) or L' x = b (transposed yes) in place in b, for L lower
 * triangular given column-wise as computesparsecholesky returns it (column j: lnzc[j] entries
 * from lptrc[j] in lsubc/lvalc, row indices >= j, one of them j; entry order is free). The
 * permutation is not applied here: see the comment above computesparsecholesky. Rows < j or
 * >= n, or ranges outside lensubnval -> err_lau_invalid_lower_triangular_matrix; a missing or
 * zero diagonal -> err_lau_singular_matrix; b is unchanged then. */
int32_t MSK_XX_sparsetriangularsolvedense(void *env, int32_t transposed, int32_t n,
                                          const int32_t *lnzc, const int64_t *lptrc,
                                          int64_t lensubnval, const int32_t *lsubc,
                                          const double *lvalc, double *b) {
  int j;
  double *dg;
  (void)env;
  if (transposed != TRANSPOSE_NO && transposed != TRANSPOSE_YES) return RES_ERR_LAU_ARG_TRANS;
  if (n < 0) return RES_ERR_LAU_ARG_N;
  if (n == 0) return RES_OK;
  if (lnzc == NULL || lptrc == NULL || b == NULL) return RES_ERR_NULL_POINTER;
  if (lensubnval < 0) return RES_ERR_LAU_INVALID_LOWER_TRIANGULAR_MATRIX;
  if (lensubnval > 0 && (lsubc == NULL || lvalc == NULL)) return RES_ERR_NULL_POINTER;
  dg = (double *)malloc(sizeof(double) * (size_t)n);
  if (dg == NULL) return RES_ERR_SPACE;
  for (j = 0; j < n; ++j) {  /* check everything before touching b */
    int64_t p;
    int found = 0;
    dg[j] = 0.0;
    if (lnzc[j] < 0 || lptrc[j] < 0 || lptrc[j] + lnzc[j] > lensubnval) {
      free(dg);
      return RES_ERR_LAU_INVALID_LOWER_TRIANGULAR_MATRIX;
    }
    for (p = lptrc[j]; p < lptrc[j] + lnzc[j]; ++p) {
      if (lsubc[p] < j || lsubc[p] >= n) {
        free(dg);
        return RES_ERR_LAU_INVALID_LOWER_TRIANGULAR_MATRIX;
      }
      if (lsubc[p] == j) { dg[j] += lvalc[p]; found = 1; }
    }
    if (!found || dg[j] == 0.0) {
      free(dg);
      return RES_ERR_LAU_SINGULAR_MATRIX;
    }
  }
  if (transposed == TRANSPOSE_NO) {
    for (j = 0; j < n; ++j) {
      int64_t p;
      double xj = b[j] / dg[j];
      b[j] = xj;
      for (p = lptrc[j]; p < lptrc[j] + lnzc[j]; ++p)
        if (lsubc[p] != j) b[lsubc[p]] -= lvalc[p] * xj;
    }
  } else {
    for (j = n - 1; j >= 0; --j) {
      int64_t p;
      double s = b[j];
      for (p = lptrc[j]; p < lptrc[j] + lnzc[j]; ++p)
        if (lsubc[p] != j) s -= lvalc[p] * b[lsubc[p]];
      b[j] = s / dg[j];
    }
  }
  free(dg);
  return RES_OK;
}

/*
 * DriveEngine.c -- a stand-in for the native DriveEngine plug-in, so the app can be
 * built and run without the real engine.
 *
 * It exports every function that a [DllImport("DriveEngine")] line in the C# code names,
 * with the signature that the C# extern declares. It does not rebuild the engine, its
 * cloud data or the cars. It keeps what it is given (console vars in a table, the vehicle
 * filter, the message batches the app sends to the engine) and answers plain defaults
 * (0, empty string, false). It sends no engine messages of its own.
 *
 * Build: gcc -shared -fPIC -o libDriveEngine.so DriveEngine.c
 *
 * Marshalling used below: C# bool is a 4-byte BOOL (int); string is const char*;
 * StringBuilder is a char* buffer the caller owns; byte[]/ulong[]/ushort[] are pointers
 * to the first element; ref/out are pointers; delegates are function pointers; the
 * VehicleServices enums (OperationStatus, DesiredConnectionState, ...) are int.
 */

#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <errno.h>
#include <float.h>
#include <pthread.h>
#include <dlfcn.h>
#include <stdio.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

/* The app may call in from more than one thread (e.g. tests run in parallel). */
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

/* Copies src into a caller-owned buffer of bufLen bytes; returns the bytes written. */
static uint32_t copy_out(char *buf, uint32_t bufLen, const char *src)
{
  if (buf == NULL || bufLen == 0)
    return 0;
  size_t n = strlen(src);
  if (n > bufLen - 1)
    n = bufLen - 1;
  memcpy(buf, src, n);
  buf[n] = '\0';
  return (uint32_t)n;
}

/* ---------------------------------------------------------------------------------------
 * Engine life cycle (Cyvavio/DriveEngine.cs, AppLoadingView.cs)
 * ------------------------------------------------------------------------------------- */

EXPORT void DriveEngineCreate(void) {}
EXPORT void NativeDriveEngineReload(void) {}
/* DriveEnginePluginDestroy is with the message exchange below: the messages on their way and the commanders end with the engine. */

/* The app's IsPluginAvailable probe: the stand-in is always there. */
EXPORT int DriveEnginePluginIsInstantiated(void) { return 1; }

/* There is no cloud data to load. */
EXPORT int DriveEngineLoadData(void) { return 0; }
/* A load asked for is counted and started (1): the host reports the engine's state as it loads (Loading, then
 * LoadInit), and takes the count (StandInTakeLoadDataRequests, end of file) to report a load asked for again later. */
static int g_loadDataRequests = 0;
EXPORT int DriveEngineLoadDataAsync(void) { pthread_mutex_lock(&g_lock); g_loadDataRequests++; pthread_mutex_unlock(&g_lock); return 1; }

/* No cars. */
EXPORT int DriveEngineCanUseRealVehicles(void) { return 0; }
/* Dev features are off, as in a release build, until StandInSetDevFeaturesEnabled turns them on
 * (the setting a developer build of the engine has; see the end of this file). */
static int g_devFeaturesEnabled = 0;
EXPORT int NativeCyvavioUtilAreDevFeaturesEnabled(void) { return g_devFeaturesEnabled; }

EXPORT void NativeSetUnityGLContextInitialized(void) {}

/* ---------------------------------------------------------------------------------------
 * Paths (Cyvavio/DriveEngine/Platform.cs, Cyvavio/Bridge/MetaGameServices.cs)
 * The engine's resources (basestation/config/...) are the app's Resources folder beside this
 * library (the build copies Cyvavio/Resources there): a resource's path when it is there, else
 * the empty string; the other places answer the empty string.
 * ------------------------------------------------------------------------------------- */

static const char *resources_dir(void)
{
  static char dir[1024];
  if (!dir[0]) {
    Dl_info info;
    if (dladdr((void *)&resources_dir, &info) && info.dli_fname) {
      const char *slash = strrchr(info.dli_fname, '/');
      size_t len = slash ? (size_t)(slash - info.dli_fname) : 0;
      snprintf(dir, sizeof dir, "%.*s/Resources/", (int)len, info.dli_fname);
    }
  }
  return dir;
}

EXPORT uint32_t DriveEngineGetPathForPlatformResource(const char *resourceName, char *outResourcesPath, uint32_t resourcesPathLen)
{
  char path[2048];
  snprintf(path, sizeof path, "%s%s", resources_dir(), resourceName ? resourceName : "");
  return copy_out(outResourcesPath, resourcesPathLen, access(path, R_OK) == 0 ? path : "");
}

EXPORT uint32_t DriveEngineGetInternalPathForResource(const char *resourceName, char *outResourcesPath, uint32_t resourcesPathLen)
{
  (void)resourceName;
  return copy_out(outResourcesPath, resourcesPathLen, "");
}

EXPORT uint32_t DriveEngineGetExternalPathForResource(const char *resourceName, char *outResourcesPath, uint32_t resourcesPathLen)
{
  (void)resourceName;
  return copy_out(outResourcesPath, resourcesPathLen, "");
}

EXPORT uint32_t DriveEngineGetCachesPathForResource(const char *resourceName, char *outResourcesPath, uint32_t resourcesPathLen)
{
  (void)resourceName;
  return copy_out(outResourcesPath, resourcesPathLen, "");
}

EXPORT uint32_t NativeGetResourcesPath(char *resourcesPath, uint32_t arraySize)
{
  return copy_out(resourcesPath, arraySize, resources_dir());
}

/* ---------------------------------------------------------------------------------------
 * Meta game (CommanderType.cs, Cyvavio/Bridge/MetaGameServices.cs)
 * ------------------------------------------------------------------------------------- */

/* The engine's commanders by string id, as the host names them (StandInSetCommanderId); a string id it
 * doesn't name is 0, CommanderType.CommanderDefinitionIdInvalid. */
typedef struct { char *stringId; uint32_t id; } CommanderId;
static CommanderId *g_commanderIds = NULL;
static size_t g_commanderIdCount = 0;

EXPORT uint32_t NativeMetaGameCommanderGetIntIdForStringId(const char *stringId)
{
  uint32_t id = 0;
  pthread_mutex_lock(&g_lock);
  for (size_t i = 0; stringId != NULL && i < g_commanderIdCount; ++i)
    if (strcasecmp(g_commanderIds[i].stringId, stringId) == 0)
      id = g_commanderIds[i].id;
  pthread_mutex_unlock(&g_lock);
  return id;
}

/* Stand-in call for the host: the engine's commander of that string id. */
EXPORT void StandInSetCommanderId(const char *stringId, uint32_t id)
{
  if (stringId == NULL)
    return;
  pthread_mutex_lock(&g_lock);
  g_commanderIds = realloc(g_commanderIds, (g_commanderIdCount + 1) * sizeof(CommanderId));
  g_commanderIds[g_commanderIdCount].stringId = strdup(stringId);
  g_commanderIds[g_commanderIdCount++].id = id;
  pthread_mutex_unlock(&g_lock);
}

/* name is a length-prefixed buffer (2-byte little-endian length, then UTF-8); no bays. */
EXPORT int MetaGameServiceGetVehicleItemBayDescriptor(uint8_t vehicleType, uint8_t itemBayId, unsigned char *name, int32_t *capacity)
{
  (void)vehicleType; (void)itemBayId; (void)name;
  if (capacity != NULL)
    *capacity = 0;
  return 0;
}

/* ---------------------------------------------------------------------------------------
 * Message exchange (ExternalInterfaceMessageDispatcher.cs)
 * ------------------------------------------------------------------------------------- */

/* Engine -> app: the app's buffer and a pointer to its size. The stand-in sends nothing of its
 * own; what the host hands it as the engine's (StandInSendEngineMessages) goes out here, as many
 * whole batches as fit, and the answer is the bytes written. */
static unsigned char *g_toApp = NULL;
static size_t g_toAppLen = 0;
static size_t *g_toAppBatches = NULL; /* each batch's length, in order */
static size_t g_toAppBatchCount = 0;

EXPORT uint32_t ExternalInterfaceSendMessages(unsigned char *bytes, const uint32_t *len)
{
  pthread_mutex_lock(&g_lock);
  size_t n = 0, taken = 0;
  while (taken < g_toAppBatchCount && len != NULL && n + g_toAppBatches[taken] <= *len)
    n += g_toAppBatches[taken++];
  if (n > 0 && bytes != NULL)
    memcpy(bytes, g_toApp, n);
  memmove(g_toApp, g_toApp + n, g_toAppLen - n);
  g_toAppLen -= n;
  memmove(g_toAppBatches, g_toAppBatches + taken, (g_toAppBatchCount - taken) * sizeof(size_t));
  g_toAppBatchCount -= taken;
  pthread_mutex_unlock(&g_lock);
  return (uint32_t)n;
}

/* Stand-in call for the host: a batch of packed FromEngineMessages that the engine sends the app. */
EXPORT void StandInSendEngineMessages(const unsigned char *bytes, uint32_t len)
{
  if (bytes == NULL || len == 0)
    return;
  pthread_mutex_lock(&g_lock);
  g_toApp = realloc(g_toApp, g_toAppLen + len);
  memcpy(g_toApp + g_toAppLen, bytes, len);
  g_toAppLen += len;
  g_toAppBatches = realloc(g_toAppBatches, (g_toAppBatchCount + 1) * sizeof(size_t));
  g_toAppBatches[g_toAppBatchCount++] = len;
  pthread_mutex_unlock(&g_lock);
}

/* App -> engine: the packed ToEngineMessage batch. Kept: the last batch, how many batches
 * came and how many bytes in all. */
static unsigned char *g_lastBatch = NULL;
static size_t g_lastBatchLen = 0;
static uint64_t g_batchCount = 0;
static uint64_t g_batchBytes = 0;

/* The app's batches that the host has not taken yet (StandInTakeAppMessages). */
static unsigned char *g_unread = NULL;
static size_t g_unreadLen = 0;

EXPORT void ExternalInterfaceReceiveMessages(const unsigned char *bytes, size_t len)
{
  pthread_mutex_lock(&g_lock);
  if (bytes != NULL && len > 0)
  {
    g_unread = realloc(g_unread, g_unreadLen + len);
    memcpy(g_unread + g_unreadLen, bytes, len);
    g_unreadLen += len;
  }
  unsigned char *copy = len > 0 ? malloc(len) : NULL;
  if (copy != NULL && bytes != NULL)
    memcpy(copy, bytes, len);
  free(g_lastBatch);
  g_lastBatch = copy;
  g_lastBatchLen = copy != NULL ? len : 0;
  g_batchCount++;
  g_batchBytes += len;
  pthread_mutex_unlock(&g_lock);
}

EXPORT void DriveEnginePluginDestroy(void)
{
  pthread_mutex_lock(&g_lock);
  g_unreadLen = 0;
  g_toAppLen = 0;
  g_toAppBatchCount = 0;
  for (size_t i = 0; i < g_commanderIdCount; ++i)
    free(g_commanderIds[i].stringId);
  g_commanderIdCount = 0;
  pthread_mutex_unlock(&g_lock);
}

/* Stand-in query for the host: the app's message bytes since it last asked (whole batches), cleared;
 * the answer is their length, or 0 with nothing copied when they don't fit in cap. */
EXPORT uint32_t StandInTakeAppMessages(unsigned char *bytes, uint32_t cap)
{
  pthread_mutex_lock(&g_lock);
  size_t n = g_unreadLen <= cap ? g_unreadLen : 0;
  if (n > 0 && bytes != NULL)
    memcpy(bytes, g_unread, n);
  g_unreadLen = 0;
  pthread_mutex_unlock(&g_lock);
  return (uint32_t)n;
}

/* ---------------------------------------------------------------------------------------
 * Console vars and functions (ConsoleVarMenu.cs)
 * Vars live in a table of name -> value string; numeric reads parse the string ("true" and
 * "false" read as 1 and 0). A var that was never set is at its default: empty string, 0; a reset
 * var stays in the table at its kind's default ("false", "0", or empty) until it is set again. The
 * engine's own vars and functions are not rebuilt: the menu lists the vars the table keeps, no
 * functions, and calling a function writes no output.
 * ------------------------------------------------------------------------------------- */

typedef struct { char *name; char *value; int isDefault; } ConsoleVar;

static ConsoleVar *g_vars = NULL;
static size_t g_varCount = 0;
static size_t g_varCap = 0;

static ConsoleVar *find_var(const char *name)
{
  if (name == NULL)
    return NULL;
  for (size_t i = 0; i < g_varCount; ++i)
    if (strcmp(g_vars[i].name, name) == 0)
      return &g_vars[i];
  return NULL;
}

static void set_var(const char *name, const char *value)
{
  if (name == NULL)
    return;
  char *v = strdup(value != NULL ? value : "");
  if (v == NULL)
    return;
  ConsoleVar *var = find_var(name);
  if (var != NULL) {
    free(var->value);
    var->value = v;
    var->isDefault = 0;
    return;
  }
  if (g_varCount == g_varCap) {
    size_t cap = g_varCap ? g_varCap * 2 : 16;
    ConsoleVar *grown = realloc(g_vars, cap * sizeof *grown);
    if (grown == NULL) { free(v); return; }
    g_vars = grown;
    g_varCap = cap;
  }
  char *n = strdup(name);
  if (n == NULL) { free(v); return; }
  g_vars[g_varCount].name = n;
  g_vars[g_varCount].value = v;
  g_vars[g_varCount].isDefault = 0;
  g_varCount++;
}

static const char *var_value(const char *name)
{
  ConsoleVar *var = find_var(name);
  return var != NULL ? var->value : "";
}

/* Parses a var value: "true"/"false", an integer, or a floating-point number. */
static void parse_value(const char *s, int64_t *asInt, uint64_t *asUInt, double *asDouble)
{
  while (*s == ' ' || *s == '\t')
    ++s;
  if (strcasecmp(s, "true") == 0) { *asInt = 1; *asUInt = 1; *asDouble = 1.0; return; }
  if (strcasecmp(s, "false") == 0 || *s == '\0') { *asInt = 0; *asUInt = 0; *asDouble = 0.0; return; }

  char *end;
  errno = 0;
  long long ll = strtoll(s, &end, 0);
  if (end != s && *end == '\0' && errno == 0) {
    *asInt = (int64_t)ll; *asUInt = (uint64_t)(int64_t)ll; *asDouble = (double)ll; return;
  }
  errno = 0;
  unsigned long long ull = strtoull(s, &end, 0);
  if (end != s && *end == '\0' && errno == 0 && *s != '-') {
    *asInt = (int64_t)ull; *asUInt = (uint64_t)ull; *asDouble = (double)ull; return;
  }
  double d = strtod(s, &end);
  if (end == s)
    d = 0.0;
  *asDouble = d;
  *asInt = (int64_t)d;
  *asUInt = d < 0 ? (uint64_t)(int64_t)d : (uint64_t)d;
}

EXPORT uint32_t NativeCyvavioUtilConsoleGetVarCount(void)
{
  pthread_mutex_lock(&g_lock);
  uint32_t n = (uint32_t)g_varCount;
  pthread_mutex_unlock(&g_lock);
  return n;
}
EXPORT uint32_t NativeCyvavioUtilConsoleGetFunctionCount(void) { return 0; }
EXPORT uint32_t NativeCyvavioUtilConsoleGetMaxVarNameLen(void) { return 0; }
EXPORT uint32_t NativeCyvavioUtilConsoleGetMaxFunctionNameLen(void) { return 0; }
EXPORT uint32_t NativeCyvavioUtilConsoleGetMaxCategoryNameLen(void) { return 0; }
EXPORT uint32_t NativeCyvavioUtilConsoleGetMaxFunctionSignatureLen(void) { return 0; }

static const char g_empty[1] = "";

/* The vars the table keeps, by index (lengths count the terminating NUL), with no category. Each one's kind is
 * read from its value: "true"/"false" a toggle (0 or 1), an integer a signed 64-bit number, anything else a
 * double, each over its type's whole range. An index past the table answers an empty entry. */
EXPORT uint8_t NativeCyvavioUtilConsoleGetVar(int32_t varIndex, int32_t *outNamesLength, const char **outName,
                                              int32_t *outCategoriesLength, const char **outCategory,
                                              double *outMinValue, double *outMaxValue,
                                              uint8_t *outIsToggleable, uint8_t *outIsIntegerType, uint8_t *outIsSignedType)
{
  pthread_mutex_lock(&g_lock);
  ConsoleVar *var = varIndex >= 0 && (size_t)varIndex < g_varCount ? &g_vars[varIndex] : NULL;
  const char *value = var != NULL ? var->value : "";
  int toggle = strcasecmp(value, "true") == 0 || strcasecmp(value, "false") == 0;
  char *end;
  errno = 0;
  (void)strtoll(value, &end, 0);
  int integer = !toggle && *value != '\0' && *end == '\0' && errno == 0;
  if (outNamesLength) *outNamesLength = var != NULL ? (int32_t)strlen(var->name) + 1 : 0;
  if (outName) *outName = var != NULL ? var->name : g_empty;
  if (outCategoriesLength) *outCategoriesLength = var != NULL ? 1 : 0;
  if (outCategory) *outCategory = g_empty;
  if (outMinValue) *outMinValue = var == NULL || toggle ? 0.0 : integer ? (double)INT64_MIN : -DBL_MAX;
  if (outMaxValue) *outMaxValue = var == NULL ? 0.0 : toggle ? 1.0 : integer ? (double)INT64_MAX : DBL_MAX;
  if (outIsToggleable) *outIsToggleable = (uint8_t)(var != NULL && toggle);
  if (outIsIntegerType) *outIsIntegerType = (uint8_t)(var != NULL && (toggle || integer));
  if (outIsSignedType) *outIsSignedType = (uint8_t)(var != NULL && integer);
  pthread_mutex_unlock(&g_lock);
  return var != NULL;
}

/* No engine functions are listed (count 0); any index answers an empty entry. */
EXPORT uint8_t NativeCyvavioUtilConsoleGetFunction(int32_t functIndex, int32_t *outNamesSize, const char **outName,
                                                   int32_t *outCategoriesSize, const char **outCategory,
                                                   int32_t *outSignaturesSize, const char **outSignature)
{
  (void)functIndex;
  if (outNamesSize) *outNamesSize = 0;
  if (outName) *outName = g_empty;
  if (outCategoriesSize) *outCategoriesSize = 0;
  if (outCategory) *outCategory = g_empty;
  if (outSignaturesSize) *outSignaturesSize = 0;
  if (outSignature) *outSignature = g_empty;
  return 0;
}

/* Flips a var between zero and non-zero, keeping the "true"/"false" form if it had it. */
EXPORT void NativeCyvavioUtilConsoleToggleValue(const char *varName)
{
  pthread_mutex_lock(&g_lock);
  const char *cur = var_value(varName);
  int64_t i; uint64_t u; double d;
  parse_value(cur, &i, &u, &d);
  int on = (u != 0 || d != 0.0);
  int wordy = strcasecmp(cur, "true") == 0 || strcasecmp(cur, "false") == 0;
  set_var(varName, wordy ? (on ? "false" : "true") : (on ? "0" : "1"));
  pthread_mutex_unlock(&g_lock);
}

/* A reset var stays listed, at the default of the kind its value has (as the menu reads it): a
 * toggle "false", an integer "0", anything else empty. */
static void reset_var(ConsoleVar *var)
{
  const char *value = var->value;
  char *end;
  errno = 0;
  (void)strtoll(value, &end, 0);
  int integer = *value != '\0' && *end == '\0' && errno == 0;
  set_var(var->name, strcasecmp(value, "true") == 0 || strcasecmp(value, "false") == 0 ? "false" : integer ? "0" : "");
  var->isDefault = 1;
}

EXPORT void NativeCyvavioUtilConsoleResetAllToDefault(void)
{
  pthread_mutex_lock(&g_lock);
  for (size_t i = 0; i < g_varCount; ++i)
    reset_var(&g_vars[i]);
  pthread_mutex_unlock(&g_lock);
}

EXPORT void NativeCyvavioUtilConsoleResetValueToDefault(const char *varName)
{
  pthread_mutex_lock(&g_lock);
  ConsoleVar *var = find_var(varName);
  if (var != NULL)
    reset_var(var);
  pthread_mutex_unlock(&g_lock);
}

EXPORT uint32_t NativeCyvavioUtilConsoleIsDefaultValue(const char *varName)
{
  pthread_mutex_lock(&g_lock);
  ConsoleVar *var = find_var(varName);
  uint32_t isDefault = var == NULL || var->isDefault ? 1u : 0u;
  pthread_mutex_unlock(&g_lock);
  return isDefault;
}

EXPORT void NativeCyvavioUtilConsoleSetValueWithString(const char *varName, const char *inString)
{
  pthread_mutex_lock(&g_lock);
  set_var(varName, inString);
  pthread_mutex_unlock(&g_lock);
}

EXPORT uint32_t NativeCyvavioUtilConsoleGetVarValueString(const char *varName, char *outBuffer, uint32_t outBufferLen)
{
  pthread_mutex_lock(&g_lock);
  uint32_t n = copy_out(outBuffer, outBufferLen, var_value(varName));
  pthread_mutex_unlock(&g_lock);
  return n;
}

EXPORT double NativeCyvavioUtilConsoleGetVarValueAsDouble(const char *varName)
{
  int64_t i; uint64_t u; double d;
  pthread_mutex_lock(&g_lock);
  parse_value(var_value(varName), &i, &u, &d);
  pthread_mutex_unlock(&g_lock);
  return d;
}

EXPORT int64_t NativeCyvavioUtilConsoleGetVarValueAsInt64(const char *varName)
{
  int64_t i; uint64_t u; double d;
  pthread_mutex_lock(&g_lock);
  parse_value(var_value(varName), &i, &u, &d);
  pthread_mutex_unlock(&g_lock);
  return i;
}

EXPORT uint64_t NativeCyvavioUtilConsoleGetVarValueAsUInt64(const char *varName)
{
  int64_t i; uint64_t u; double d;
  pthread_mutex_lock(&g_lock);
  parse_value(var_value(varName), &i, &u, &d);
  pthread_mutex_unlock(&g_lock);
  return u;
}

/* The engine's console functions are not rebuilt: no output (outBuffer may be NULL). */
EXPORT uint32_t NativeCyvavioUtilConsoleCallFunction(const char *funcName, const char *funcArgs, uint32_t outBufferLen, char *outBuffer)
{
  (void)funcName; (void)funcArgs;
  return copy_out(outBuffer, outBufferLen, "");
}

/* The engine's saved vars (its file is not rebuilt): SaveVars keeps a copy of the table, LoadVars sets
 * every var of that copy back; vars set since then that the copy lacks keep their values. */
static ConsoleVar *g_savedVars = NULL;
static size_t g_savedCount = 0;

EXPORT void NativeCyvavioUtilConsoleLoadVars(void)
{
  pthread_mutex_lock(&g_lock);
  for (size_t i = 0; i < g_savedCount; ++i)
    set_var(g_savedVars[i].name, g_savedVars[i].value);
  pthread_mutex_unlock(&g_lock);
}

EXPORT void NativeCyvavioUtilConsoleSaveVars(void)
{
  pthread_mutex_lock(&g_lock);
  for (size_t i = 0; i < g_savedCount; ++i) { free(g_savedVars[i].name); free(g_savedVars[i].value); }
  free(g_savedVars);
  g_savedVars = g_varCount ? calloc(g_varCount, sizeof *g_savedVars) : NULL;
  g_savedCount = 0;
  for (size_t i = 0; g_savedVars != NULL && i < g_varCount; ++i) {
    g_savedVars[i].name = strdup(g_vars[i].name);
    g_savedVars[i].value = strdup(g_vars[i].value);
    g_savedCount++;
  }
  pthread_mutex_unlock(&g_lock);
}

/* ---------------------------------------------------------------------------------------
 * Vehicles (Cyvavio/Bridge/VehicleServices.cs)
 * No cars: the handlers are never called. Status answers are 0 (OperationStatus's first
 * value). The vehicle filter and its on/off switch are kept.
 * ------------------------------------------------------------------------------------- */

typedef void (*FirmwareUpdateProgressHandler)(uint64_t uuId, float progress);
typedef void (*FirmwareUpdateCompletionHandler)(uint64_t uuId, int32_t status);
typedef void (*DiscoveryHandler)(uint64_t uuId, int32_t updateType, void *advertisementData);
typedef void (*AdvertisementUpdateHandler)(uint64_t uuId, void *advertisementData);
typedef void (*ProximityUpdateHandler)(uint64_t uuId, int32_t rssi, int32_t proximity);
typedef void (*ConnectionStateHandler)(uint64_t uuId, int32_t status);
typedef void (*NameUpdateHandler)(uint64_t uuId, int32_t status);

EXPORT int32_t VehicleServicesStartDiscovery(DiscoveryHandler handler) { (void)handler; return 0; }
EXPORT int32_t VehicleServicesStopDiscovery(DiscoveryHandler handler) { (void)handler; return 0; }

EXPORT int32_t VehicleServicesStartBroadcastingAdvertisementUpdates(uint64_t uuId, AdvertisementUpdateHandler advHandler, ProximityUpdateHandler proximityHandler)
{
  (void)uuId; (void)advHandler; (void)proximityHandler;
  return 0;
}

EXPORT int32_t VehicleServicesStopBroadcastingAdvertisementUpdates(uint64_t uuId, AdvertisementUpdateHandler advHandler, ProximityUpdateHandler proximityHandler)
{
  (void)uuId; (void)advHandler; (void)proximityHandler;
  return 0;
}

EXPORT int32_t VehicleServicesSetDesiredConnectionState(uint64_t uuId, int32_t connectionState, ConnectionStateHandler handler)
{
  (void)uuId; (void)connectionState; (void)handler;
  return 0;
}

EXPORT int32_t VehicleServicesSetName(uint64_t uuId, const void *name, uint8_t len, NameUpdateHandler handler)
{
  (void)uuId; (void)name; (void)len; (void)handler;
  return 0;
}

EXPORT int32_t VehicleServicesSetFirmwareUpdateHandlers(FirmwareUpdateProgressHandler progressHandler, FirmwareUpdateCompletionHandler completionHandler)
{
  (void)progressHandler; (void)completionHandler;
  return 0;
}

EXPORT int32_t VehicleServicesRequestFirmwareUpdate(uint64_t uuId, uint16_t version, uint32_t options)
{
  (void)uuId; (void)version; (void)options;
  return 0;
}

EXPORT uint16_t NativeVehicleServiceGetCurrentFirmware(void) { return 0; }

EXPORT uint32_t NativeVehicleServiceGetAvailableFirmwareVersions(uint16_t *versions, uint32_t maxVersions)
{
  (void)versions; (void)maxVersions;
  return 0;
}

static int g_filterEnabled = 0;
static uint64_t *g_filter = NULL;
static uint32_t g_filterLen = 0;

EXPORT int32_t VehicleServicesSetVehicleFilterEnabled(int enabled)
{
  pthread_mutex_lock(&g_lock);
  g_filterEnabled = enabled != 0;
  pthread_mutex_unlock(&g_lock);
  return 0;
}

EXPORT int32_t VehicleServicesSetVehicleFilter(const uint64_t *vehicleIds, uint32_t len)
{
  pthread_mutex_lock(&g_lock);
  uint64_t *copy = (len > 0 && vehicleIds != NULL) ? malloc((size_t)len * sizeof *copy) : NULL;
  if (copy != NULL)
    memcpy(copy, vehicleIds, (size_t)len * sizeof *copy);
  free(g_filter);
  g_filter = copy;
  g_filterLen = copy != NULL ? len : 0;
  pthread_mutex_unlock(&g_lock);
  return 0;
}

/* Answers the filter's length; copies up to len ids when a buffer is given. */
EXPORT uint32_t VehicleServicesGetVehicleFilter(uint32_t len, uint64_t *outVehicleIds)
{
  pthread_mutex_lock(&g_lock);
  uint32_t count = g_filterLen;
  if (outVehicleIds != NULL && len > 0 && count > 0)
    memcpy(outVehicleIds, g_filter, (size_t)(len < count ? len : count) * sizeof *g_filter);
  pthread_mutex_unlock(&g_lock);
  return count;
}

EXPORT void VehicleServicesRefreshExpiredVehicles(void) {}

EXPORT void VehicleServicesDiscoverVirtualVehicles(const uint64_t *vehicleIds, uint32_t len, uint32_t setCount)
{
  (void)vehicleIds; (void)len; (void)setCount;
}

/* ---------------------------------------------------------------------------------------
 * WorldViz debug view (WorldVizMain.cs, WorldVizCameraMode.cs, TouchInputHandler.cs,
 * RewindNextFrame.cs, RewindPrevFrame.cs, RewindTime.cs)
 * Nothing is drawn: init answers false and there is no render-event function. The camera
 * the app sets (2D or 3D, its viewport and field of view) and the text viewport are kept.
 * Rewind walks a recording of world frames; the engine records none here, so it is empty
 * (every time 0, no step possible) until StandInWorldVizRecord hands it one, as the engine
 * would have recorded: frames from oldest to latest, frameTime apart, the cursor at latest.
 * StandInWorldVizCamera reads back the kept camera (mode 0 = never set, 2 = 2D, 3 = 3D).
 * ------------------------------------------------------------------------------------- */

static int32_t g_vizMode = 0, g_vizWidth = 0, g_vizHeight = 0;
static float g_vizFov = 0.0f, g_vizTextWidth = 0.0f, g_vizTextHeight = 0.0f;
static double g_rewOldest = 0.0, g_rewLatest = 0.0, g_rewFrame = 0.0, g_rewCurrent = 0.0;

EXPORT void UnitySetWorldVizCameraViewport(int32_t viewportWidth, int32_t viewportHeight) { g_vizWidth = viewportWidth; g_vizHeight = viewportHeight; }
EXPORT void UnitySetTextViewport(float viewportWidth, float viewportHeight) { g_vizTextWidth = viewportWidth; g_vizTextHeight = viewportHeight; }
EXPORT int UnityInitWorldViz(float textViewportWidth, float textViewportHeight) { (void)textViewportWidth; (void)textViewportHeight; return 0; }
EXPORT void *UnityGetRenderEventFunc(void) { return NULL; }

EXPORT void UnitySetWorldVizCamera2D(int32_t viewportWidth, int32_t viewportHeight) { g_vizMode = 2; g_vizWidth = viewportWidth; g_vizHeight = viewportHeight; }
EXPORT void UnitySetWorldVizCamera3D(int32_t viewportWidth, int32_t viewportHeight, float fieldOfView) { g_vizMode = 3; g_vizWidth = viewportWidth; g_vizHeight = viewportHeight; g_vizFov = fieldOfView; }

EXPORT void StandInWorldVizCamera(int32_t *mode, int32_t *width, int32_t *height, float *fieldOfView)
{
  *mode = g_vizMode; *width = g_vizWidth; *height = g_vizHeight; *fieldOfView = g_vizFov;
}

EXPORT void UnityWorldVizFreeCameraZoom(float zoom) { (void)zoom; }
EXPORT void UnityWorldVizFreeCameraMove(float forwardBackward, float rightLeft, float upDown) { (void)forwardBackward; (void)rightLeft; (void)upDown; }
EXPORT void UnityWorldVizFreeCameraRotate(float yaw, float pitch) { (void)yaw; (void)pitch; }

EXPORT void StandInWorldVizRecord(double oldest, double latest, double frameTime)
{
  g_rewOldest = oldest; g_rewLatest = latest; g_rewFrame = frameTime; g_rewCurrent = latest;
}

EXPORT int UnityWorldVizRewindCanGoToNext(void) { return g_rewFrame > 0.0 && g_rewCurrent + g_rewFrame <= g_rewLatest + 1e-9; }
EXPORT void UnityWorldVizRewindToNext(void) { if (UnityWorldVizRewindCanGoToNext()) g_rewCurrent += g_rewFrame; }
EXPORT int UnityWorldVizRewindCanGoToPrev(void) { return g_rewFrame > 0.0 && g_rewCurrent - g_rewFrame >= g_rewOldest - 1e-9; }
EXPORT void UnityWorldVizRewindToPrev(void) { if (UnityWorldVizRewindCanGoToPrev()) g_rewCurrent -= g_rewFrame; }
EXPORT double UnityWorldVizRewindCurrentTime(void) { return g_rewCurrent; }
EXPORT double UnityWorldVizRewindLatestTime(void) { return g_rewLatest; }
EXPORT double UnityWorldVizRewindOldestTime(void) { return g_rewOldest; }

/* ---------------------------------------------------------------------------------------
 * Stand-in setting (not an engine export the app calls): a developer build of the engine has
 * its dev features on (NativeCyvavioUtilAreDevFeaturesEnabled); tests switch them here.
 * ------------------------------------------------------------------------------------- */
EXPORT void StandInSetDevFeaturesEnabled(int enabled) { g_devFeaturesEnabled = enabled != 0; }

/* Stand-in query for the host: the loads asked for (DriveEngineLoadDataAsync) since it last asked, cleared. */
EXPORT int StandInTakeLoadDataRequests(void)
{
  pthread_mutex_lock(&g_lock);
  int n = g_loadDataRequests;
  g_loadDataRequests = 0;
  pthread_mutex_unlock(&g_lock);
  return n;
}

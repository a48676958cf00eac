/*
 * Stand-in for the Steam client's native library steam_api: the Steam client is not on this
 * machine. It keeps the callback objects the library registers, sets and clears their
 * registered flag, and has two exports that play the client's part: one delivers a callback
 * to every object registered for its id, the other completes an asynchronous call.
 */
#include <stdbool.h>
#include <stdint.h>
#include <stdlib.h>

#define CALLBACK_FLAG_REGISTERED 0x01

/* Function pointers in the order the library's CCallbackBaseVTable lays them out. */
typedef struct CCallbackBaseVTable {
	void (*RunCallback)(void *pvParam);
	void (*RunCallResult)(void *pvParam, bool bIOFailure, uint64_t hSteamAPICall);
	int (*GetCallbackSizeBytes)(void);
} CCallbackBaseVTable;

/* The layout of the library's CCallbackBase. */
typedef struct CCallbackBase {
	CCallbackBaseVTable *m_vfptr;
	uint8_t m_nCallbackFlags;
	int32_t m_iCallback;
} CCallbackBase;

typedef struct Registration {
	CCallbackBase *callback;
	int32_t iCallback;
	uint64_t hAPICall;
} Registration;

typedef struct RegistrationList {
	Registration *items;
	size_t count;
	size_t capacity;
} RegistrationList;

static RegistrationList g_callbacks;
static RegistrationList g_callResults;

static void list_add(RegistrationList *list, Registration entry)
{
	if (list->count == list->capacity) {
		size_t capacity = list->capacity ? list->capacity * 2 : 16;
		Registration *items = realloc(list->items, capacity * sizeof(Registration));
		if (!items)
			abort();
		list->items = items;
		list->capacity = capacity;
	}
	list->items[list->count++] = entry;
}

static bool list_contains(const RegistrationList *list, Registration entry)
{
	for (size_t i = 0; i < list->count; i++) {
		if (list->items[i].callback == entry.callback && list->items[i].iCallback == entry.iCallback
			&& list->items[i].hAPICall == entry.hAPICall)
			return true;
	}
	return false;
}

static void list_remove_at(RegistrationList *list, size_t index)
{
	list->items[index] = list->items[--list->count];
}

void SteamAPI_RegisterCallback(CCallbackBase *pCallback, int iCallback)
{
	Registration entry = { pCallback, iCallback, 0 };
	list_add(&g_callbacks, entry);
	pCallback->m_nCallbackFlags |= CALLBACK_FLAG_REGISTERED;
}

void SteamAPI_UnregisterCallback(CCallbackBase *pCallback)
{
	for (size_t i = g_callbacks.count; i-- > 0;) {
		if (g_callbacks.items[i].callback == pCallback)
			list_remove_at(&g_callbacks, i);
	}
	pCallback->m_nCallbackFlags &= (uint8_t)~CALLBACK_FLAG_REGISTERED;
}

void SteamAPI_RegisterCallResult(CCallbackBase *pCallback, uint64_t hAPICall)
{
	Registration entry = { pCallback, 0, hAPICall };
	/* A handle registered again for the same object is recorded once. */
	if (!list_contains(&g_callResults, entry))
		list_add(&g_callResults, entry);
}

void SteamAPI_UnregisterCallResult(CCallbackBase *pCallback, uint64_t hAPICall)
{
	for (size_t i = g_callResults.count; i-- > 0;) {
		if (g_callResults.items[i].callback == pCallback && g_callResults.items[i].hAPICall == hAPICall)
			list_remove_at(&g_callResults, i);
	}
}

/*
 * Delivers a callback of id iCallback to every object registered for it whose payload size
 * matches cubParam. Returns how many objects it reached.
 */
int SteamStub_DeliverCallback(int iCallback, void *pvParam, int cubParam)
{
	/* A handler may unregister while it runs, so the targets are taken first. */
	size_t count = 0;
	CCallbackBase **targets = malloc((g_callbacks.count + 1) * sizeof(CCallbackBase *));
	if (!targets)
		abort();
	for (size_t i = 0; i < g_callbacks.count; i++) {
		if (g_callbacks.items[i].iCallback == iCallback)
			targets[count++] = g_callbacks.items[i].callback;
	}

	int reached = 0;
	for (size_t i = 0; i < count; i++) {
		if (targets[i]->m_vfptr->GetCallbackSizeBytes() != cubParam)
			continue;
		targets[i]->m_vfptr->RunCallback(pvParam);
		reached++;
	}
	free(targets);
	return reached;
}

/*
 * Completes the call hAPICall with a payload and a failure flag: the object registered for it
 * gets the result, and the handle is forgotten. Returns how many objects it reached.
 */
int SteamStub_CompleteCallResult(uint64_t hAPICall, void *pvParam, bool bIOFailure)
{
	size_t count = 0;
	CCallbackBase **targets = malloc((g_callResults.count + 1) * sizeof(CCallbackBase *));
	if (!targets)
		abort();
	for (size_t i = g_callResults.count; i-- > 0;) {
		if (g_callResults.items[i].hAPICall == hAPICall) {
			targets[count++] = g_callResults.items[i].callback;
			list_remove_at(&g_callResults, i);
		}
	}

	for (size_t i = 0; i < count; i++)
		targets[i]->m_vfptr->RunCallResult(pvParam, bIOFailure, hAPICall);
	free(targets);
	return (int)count;
}

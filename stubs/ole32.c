/*
 * Stand-in for ole32.dll's CoCreateInstance and for the native trialware registration server
 * (CLSID 82F42C08-15AE-4798-9A33-1AC68A497C83, interface IKTSTrialWareReq), which can't be had.
 * Mono on Linux loads it as libole32.so through LD_LIBRARY_PATH when RalneVo's
 * GALNERELTrialWareReqClass is created. As a licence server's stand-in it always refuses:
 * get_RegistrationKeyEx hands back an empty key whatever it is asked.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef uint16_t *BSTR;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;

#define S_OK                 ((HRESULT)0)
#define E_NOINTERFACE        ((HRESULT)0x80004002)
#define E_POINTER            ((HRESULT)0x80004003)
#define E_NOTIMPL            ((HRESULT)0x80004001)
#define E_OUTOFMEMORY        ((HRESULT)0x8007000E)
#define REGDB_E_CLASSNOTREG  ((HRESULT)0x80040154)

static const GUID CLSID_TrialWareReq = { 0x82F42C08, 0x15AE, 0x4798, { 0x9A, 0x33, 0x1A, 0xC6, 0x8A, 0x49, 0x7C, 0x83 } };
static const GUID IID_IKTSTrialWareReq = { 0xFADF3944, 0x5385, 0x4061, { 0x8F, 0x44, 0xB2, 0x6A, 0x1D, 0x58, 0x46, 0xE3 } };
static const GUID IID_IUnknown = { 0x00000000, 0x0000, 0x0000, { 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 } };

typedef struct TrialWareReq TrialWareReq;

/* IUnknown's 3 slots, IDispatch's 4 (the interface is dual), then get_RegistrationKeyEx. */
typedef struct
{
    HRESULT (*QueryInterface)(TrialWareReq *self, const GUID *riid, void **ppv);
    uint32_t (*AddRef)(TrialWareReq *self);
    uint32_t (*Release)(TrialWareReq *self);
    HRESULT (*GetTypeInfoCount)(TrialWareReq *self, uint32_t *pctinfo);
    HRESULT (*GetTypeInfo)(TrialWareReq *self, uint32_t iTInfo, uint32_t lcid, void **ppTInfo);
    HRESULT (*GetIDsOfNames)(TrialWareReq *self, const GUID *riid, void *rgszNames, uint32_t cNames, uint32_t lcid, int32_t *rgDispId);
    HRESULT (*Invoke)(TrialWareReq *self, int32_t dispIdMember, const GUID *riid, uint32_t lcid, uint16_t wFlags, void *pDispParams, void *pVarResult, void *pExcepInfo, uint32_t *puArgErr);
    HRESULT (*get_RegistrationKeyEx)(TrialWareReq *self, BSTR strIP, BSTR strAppCode, BSTR strRegistrationName, BSTR *pKey);
} TrialWareReqVtbl;

struct TrialWareReq
{
    const TrialWareReqVtbl *lpVtbl;
    uint32_t iRefCount;
};

static int SameGuid(const GUID *a, const GUID *b)
{
    return memcmp(a, b, sizeof(GUID)) == 0;
}

static HRESULT QueryInterface(TrialWareReq *self, const GUID *riid, void **ppv)
{
    if (ppv == NULL)
    {
        return E_POINTER;
    }
    if (!SameGuid(riid, &IID_IUnknown) && !SameGuid(riid, &IID_IKTSTrialWareReq))
    {
        *ppv = NULL;
        return E_NOINTERFACE;
    }
    *ppv = self;
    self->lpVtbl->AddRef(self);
    return S_OK;
}

static uint32_t AddRef(TrialWareReq *self)
{
    return __sync_add_and_fetch(&self->iRefCount, 1);
}

static uint32_t Release(TrialWareReq *self)
{
    uint32_t iCount = __sync_sub_and_fetch(&self->iRefCount, 1);
    if (iCount == 0)
    {
        free(self);
    }
    return iCount;
}

static HRESULT GetTypeInfoCount(TrialWareReq *self, uint32_t *pctinfo)
{
    *pctinfo = 0;
    return S_OK;
}

static HRESULT GetTypeInfo(TrialWareReq *self, uint32_t iTInfo, uint32_t lcid, void **ppTInfo)
{
    return E_NOTIMPL;
}

static HRESULT GetIDsOfNames(TrialWareReq *self, const GUID *riid, void *rgszNames, uint32_t cNames, uint32_t lcid, int32_t *rgDispId)
{
    return E_NOTIMPL;
}

static HRESULT Invoke(TrialWareReq *self, int32_t dispIdMember, const GUID *riid, uint32_t lcid, uint16_t wFlags, void *pDispParams, void *pVarResult, void *pExcepInfo, uint32_t *puArgErr)
{
    return E_NOTIMPL;
}

/* Refuses every request: the key is an empty BSTR (length 0, malloc'd, freed by the caller). */
static HRESULT get_RegistrationKeyEx(TrialWareReq *self, BSTR strIP, BSTR strAppCode, BSTR strRegistrationName, BSTR *pKey)
{
    uint32_t *pBuffer;
    if (pKey == NULL)
    {
        return E_POINTER;
    }
    pBuffer = calloc(1, sizeof(uint32_t) + sizeof(uint16_t));
    if (pBuffer == NULL)
    {
        return E_OUTOFMEMORY;
    }
    *pKey = (BSTR)(pBuffer + 1);
    return S_OK;
}

static const TrialWareReqVtbl s_Vtbl =
{
    QueryInterface, AddRef, Release, GetTypeInfoCount, GetTypeInfo, GetIDsOfNames, Invoke, get_RegistrationKeyEx
};

HRESULT CoCreateInstance(const GUID *rclsid, void *pUnkOuter, uint32_t dwClsContext, const GUID *riid, void **ppv)
{
    TrialWareReq *pObject;
    HRESULT hr;
    if (ppv == NULL)
    {
        return E_POINTER;
    }
    *ppv = NULL;
    if (!SameGuid(rclsid, &CLSID_TrialWareReq))
    {
        return REGDB_E_CLASSNOTREG;
    }
    pObject = malloc(sizeof(TrialWareReq));
    if (pObject == NULL)
    {
        return E_OUTOFMEMORY;
    }
    pObject->lpVtbl = &s_Vtbl;
    pObject->iRefCount = 1;
    hr = QueryInterface(pObject, riid, ppv);
    Release(pObject);
    return hr;
}

/*
 * Stand-in for the component system's native library (ComponentSystem.231): object model, BSTR
 * and VARIANT helpers, and the MiniCom entry points that create objects.
 */
#include <iconv.h>
#include <stdlib.h>
#include <string.h>
#include "com.h"

const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};

extern const Class VariantCollClass, VariantEnumClass, DoubleCollClass, MemoryStreamClass,
    ErrorInfoImplClass, EventInfoCppImplClass, ObjectSafetyImplClass, GeneralValidationClass;

/* The classes this library creates, by the CLSIDs of InteropClasses.cs. */
static const Class *const classes[] = {
    &VariantCollClass, &VariantEnumClass, &DoubleCollClass, &MemoryStreamClass,
    &ErrorInfoImplClass, &EventInfoCppImplClass, &ObjectSafetyImplClass, &GeneralValidationClass,
};

typedef HRESULT (*QueryInterfaceFn)(Iface *, const GUID *, void **);
typedef uint32_t (*RefFn)(Iface *);

int guid_equal(const GUID *a, const GUID *b)
{
    return memcmp(a, b, sizeof(GUID)) == 0;
}

HRESULT com_QueryInterface(Iface *self, const GUID *riid, void **ppv)
{
    Object *obj = self->self;
    const IfaceEntry *e;
    if (ppv == NULL)
        return E_POINTER;
    *ppv = NULL;
    if (guid_equal(riid, &IID_IUnknown)) {
        *ppv = &obj->face[0];
    } else {
        for (e = obj->cls->ifaces; e->iid != NULL; e++) {
            if (guid_equal(riid, e->iid)) {
                *ppv = &obj->face[e->face];
                break;
            }
        }
    }
    if (*ppv == NULL)
        return E_NOINTERFACE;
    com_AddRef(self);
    return S_OK;
}

uint32_t com_AddRef(Iface *self)
{
    return (uint32_t)__atomic_add_fetch(&self->self->refs, 1, __ATOMIC_SEQ_CST);
}

uint32_t com_Release(Iface *self)
{
    Object *obj = self->self;
    int32_t refs = __atomic_sub_fetch(&obj->refs, 1, __ATOMIC_SEQ_CST);
    if (refs == 0) {
        if (obj->cls->fini != NULL)
            obj->cls->fini(obj);
        free(obj);
    }
    return (uint32_t)refs;
}

/* A new object of cls with one reference, handed out through its first face. */
Object *com_new(const Class *cls)
{
    Object *obj = calloc(1, cls->size);
    int i;
    if (obj == NULL)
        return NULL;
    for (i = 0; i < MAX_FACES; i++) {
        obj->face[i].vtbl = cls->vtbls[i];
        obj->face[i].self = obj;
    }
    obj->refs = 1;
    obj->cls = cls;
    if (cls->init != NULL)
        cls->init(obj);
    return obj;
}

BSTR bstr_alloc(const WCHAR *text, uint32_t chars)
{
    char *block = malloc(4 + (size_t)chars * 2 + 2);
    BSTR s;
    if (block == NULL)
        return NULL;
    *(uint32_t *)block = chars * 2;
    s = (BSTR)(block + 4);
    if (chars > 0)
        memcpy(s, text, (size_t)chars * 2);
    s[chars] = 0;
    return s;
}

uint32_t bstr_len(BSTR s)
{
    return s == NULL ? 0 : *(uint32_t *)((char *)s - 4) / 2;
}

uint32_t wstr_len(const WCHAR *s)
{
    uint32_t n = 0;
    while (s[n] != 0)
        n++;
    return n;
}

BSTR bstr_copy(BSTR s)
{
    return s == NULL ? NULL : bstr_alloc(s, bstr_len(s));
}

void bstr_free(BSTR s)
{
    if (s != NULL)
        free((char *)s - 4);
}

/* COM identity: the IUnknown that an interface pointer answers with. */
static Iface *identity(Iface *p)
{
    Iface *unk = NULL;
    if (p == NULL || VCALL(p, 0, QueryInterfaceFn, &IID_IUnknown, (void **)&unk) != S_OK)
        return p;
    VCALL(unk, 2, RefFn);
    return unk;
}

/* Bytes of the value that a VARIANT of this type holds, for types held in place. */
static size_t value_size(uint16_t vt)
{
    switch (vt) {
    case 0: case 1: return 0;                               /* EMPTY, NULL */
    case 16: case 17: return 1;                             /* I1, UI1 */
    case 2: case 11: case 18: return 2;                     /* I2, BOOL, UI2 */
    case 3: case 4: case 10: case 19: case 22: case 23:     /* I4, R4, ERROR, UI4, INT, UINT */
        return 4;
    default: return 8;                                      /* R8, CY, DATE, I8, UI8 */
    }
}

void variant_copy(VARIANT *dst, const VARIANT *src)
{
    *dst = *src;
    if (src->vt == VT_BSTR)
        dst->u.bstr = bstr_copy(src->u.bstr);
    else if ((src->vt == VT_DISPATCH || src->vt == VT_UNKNOWN) && src->u.punk != NULL)
        VCALL(src->u.punk, 1, RefFn);
}

void variant_clear(VARIANT *v)
{
    if (v->vt == VT_BSTR)
        bstr_free(v->u.bstr);
    else if ((v->vt == VT_DISPATCH || v->vt == VT_UNKNOWN) && v->u.punk != NULL)
        VCALL(v->u.punk, 2, RefFn);
    memset(v, 0, sizeof *v);
}

/* Same type and value: strings by text, objects by identity. */
int variant_equal(const VARIANT *a, const VARIANT *b)
{
    if (a->vt != b->vt)
        return 0;
    switch (a->vt) {
    case VT_BSTR:
        return bstr_len(a->u.bstr) == bstr_len(b->u.bstr)
            && memcmp(a->u.bstr ? a->u.bstr : (BSTR)"", b->u.bstr ? b->u.bstr : (BSTR)"",
                      bstr_len(a->u.bstr) * 2) == 0;
    case VT_DISPATCH:
    case VT_UNKNOWN:
        return identity(a->u.punk) == identity(b->u.punk);
    case 5:                                                 /* R8 */
        return a->u.dbl == b->u.dbl;
    default:
        return memcmp(&a->u, &b->u, value_size(a->vt)) == 0;
    }
}

/* The managed creation callback of MelvirenCoInitializeManaged, for the CLSIDs this library does
   not know; NULL until one is handed in. */
typedef uint32_t (*ManagedCreateFn)(const GUID *rclsid, Iface *outer, uint32_t context,
                                    const GUID *riid, void **ppv);
static ManagedCreateFn managed_create;

uint32_t MelvirenCoInitialize(void *reserved)
{
    (void)reserved;
    return S_OK;
}

uint32_t MelvirenCoInitializeManaged(ManagedCreateFn callback)
{
    managed_create = callback;
    return S_OK;
}

uint32_t MelvirenCoUninitialize(void)
{
    return S_OK;
}

static const Class *find_class(const GUID *rclsid)
{
    size_t i;
    for (i = 0; i < sizeof classes / sizeof classes[0]; i++) {
        if (guid_equal(rclsid, &classes[i]->clsid))
            return classes[i];
    }
    return NULL;
}

/* Hands a new object out through riid; the object goes away if it does not serve riid. */
static HRESULT hand_out(Object *obj, const GUID *riid, void **ppv)
{
    HRESULT hr = com_QueryInterface(&obj->face[0], riid, ppv);
    com_Release(&obj->face[0]);
    return hr;
}

/* A new object of cls, handed out through riid; shared by MelvirenCoCreateInstance and the class
   factories of MelvirenCoGetClassObject. */
static HRESULT create(const Class *cls, Iface *outer, const GUID *riid, void **ppv)
{
    Object *obj;
    if (ppv == NULL)
        return E_POINTER;
    *ppv = NULL;
    if (outer != NULL)
        return CLASS_E_NOAGGREGATION;
    obj = com_new(cls);
    return obj == NULL ? E_OUTOFMEMORY : hand_out(obj, riid, ppv);
}

uint32_t MelvirenCoCreateInstance(const GUID *rclsid, Iface *outer, uint32_t context,
                                  const GUID *riid, void **ppv)
{
    const Class *cls = find_class(rclsid);
    if (cls != NULL)
        return create(cls, outer, riid, ppv);
    if (managed_create != NULL)
        return managed_create(rclsid, outer, context, riid, ppv);
    if (ppv != NULL)
        *ppv = NULL;
    return REGDB_E_CLASSNOTREG;
}

/* ---- The class factory (IClassFactory) that MelvirenCoGetClassObject hands out for a class ---- */

static const GUID IID_IClassFactory = {0x00000001, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};

typedef struct ClassFactory { Object base; const Class *target; } ClassFactory;

static HRESULT factory_CreateInstance(Iface *self, Iface *outer, const GUID *riid, void **ppv)
{
    return create(((ClassFactory *)self->self)->target, outer, riid, ppv);
}

static HRESULT factory_LockServer(Iface *self, int32_t lock)
{
    (void)self;
    (void)lock;
    return S_OK;
}

static void *const factory_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)factory_CreateInstance, (void *)factory_LockServer,
};
static const IfaceEntry factory_ifaces[] = { {&IID_IClassFactory, 0}, {NULL, 0} };
static const Class ClassFactoryClass = { {0}, sizeof(ClassFactory), {factory_vtbl}, factory_ifaces, NULL };

uint32_t MelvirenCoGetClassObject(const GUID *rclsid, uint32_t context, void *server_info,
                                  const GUID *riid, void **ppv)
{
    const Class *cls = find_class(rclsid);
    ClassFactory *factory;
    (void)context;
    (void)server_info;
    if (ppv == NULL)
        return E_POINTER;
    *ppv = NULL;
    if (cls == NULL)
        return REGDB_E_CLASSNOTREG;
    factory = (ClassFactory *)com_new(&ClassFactoryClass);
    if (factory == NULL)
        return E_OUTOFMEMORY;
    factory->target = cls;
    return hand_out(&factory->base, riid, ppv);
}

/* The event sink the component system publishes to, held until it is replaced or cleared. */
static Iface *event_handler;

uint32_t MelvirenSetEventHandler(Iface *handler)
{
    Iface *previous = event_handler;
    if (handler != NULL)
        VCALL(handler, 1, RefFn);
    event_handler = handler;
    if (previous != NULL)
        VCALL(previous, 2, RefFn);
    return S_OK;
}

/* The stand-in's classes are built in, so these paths are only kept: nothing is loaded from them. */
static BSTR registry_path, external_so_path;

static uint32_t keep_path(BSTR *kept, BSTR path)
{
    bstr_free(*kept);
    *kept = bstr_copy(path);
    return S_OK;
}

uint32_t MelvirenSetRegistryPath(BSTR path)
{
    return keep_path(&registry_path, path);
}

uint32_t MelvirenSetExternalSOPath(BSTR path)
{
    return keep_path(&external_so_path, path);
}

/* MiniCom.MELVIRENRegistryLoadConfig: which registries to load from; kept as the paths are. */
static int32_t registry_load_config;

uint32_t MelvirenSetRegistryLoadConfiguration(int32_t flags)
{
    registry_load_config = flags;
    return S_OK;
}

/* Converts between a BSTR and the C runtime's UTF-8 text; the result is the caller's to free. */
static void *convert(const char *to, const char *from, const void *text, size_t bytes, size_t *out_bytes)
{
    iconv_t cd = iconv_open(to, from);
    size_t room = bytes * 2 + 2;
    char *out = malloc(room), *in = (char *)text, *end = out;
    if (out != NULL) {
        iconv(cd, &in, &bytes, &end, &room);
        *out_bytes = (size_t)(end - out);
        end[0] = end[1] = 0;
    }
    iconv_close(cd);
    return out;
}

static char *to_utf8(BSTR s)
{
    size_t bytes;
    return convert("UTF-8", "UTF-16LE", s, bstr_len(s) * 2, &bytes);
}

static BSTR from_utf8(const char *s)
{
    size_t bytes;
    WCHAR *text = convert("UTF-16LE", "UTF-8", s, strlen(s), &bytes);
    BSTR result = text == NULL ? NULL : bstr_alloc(text, (uint32_t)(bytes / 2));
    free(text);
    return result;
}

/* S_FALSE with a null value for a variable that is not set. */
int32_t MelvirenGetEnvironmentVariableFromCRuntime(BSTR name, BSTR *value)
{
    char *key;
    const char *found;
    *value = NULL;
    if (bstr_len(name) == 0)
        return E_INVALIDARG;
    key = to_utf8(name);
    found = key == NULL ? NULL : getenv(key);
    if (found != NULL)
        *value = from_utf8(found);
    free(key);
    return found != NULL ? S_OK : S_FALSE;
}

/* A null or empty value removes the variable. */
int32_t MelvirenSetEnvironmentVariableForCRuntime(BSTR name, BSTR value)
{
    char *key, *text;
    int rc;
    if (bstr_len(name) == 0)
        return E_INVALIDARG;
    key = to_utf8(name);
    text = bstr_len(value) == 0 ? NULL : to_utf8(value);
    rc = text == NULL ? unsetenv(key) : setenv(key, text, 1);
    free(key);
    free(text);
    return rc == 0 ? S_OK : E_INVALIDARG;
}

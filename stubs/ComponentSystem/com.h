/*
 * Stand-in for the component system's native library (ComponentSystem.231): the COM-style object
 * model shared by its classes. Written from the managed callers in Melviren.ComponentSystem;
 * vtable slots and signatures follow what Mono expects (see the README).
 */
#ifndef COMPONENTSYSTEM_COM_H
#define COMPONENTSYSTEM_COM_H

#include <stddef.h>
#include <stdint.h>

typedef int32_t HRESULT;
typedef uint16_t WCHAR;
typedef WCHAR *BSTR;

#define S_OK                  ((HRESULT)0)
#define S_FALSE               ((HRESULT)1)
#define E_NOINTERFACE         ((HRESULT)0x80004002)
#define E_POINTER             ((HRESULT)0x80004003)
#define E_FAIL                ((HRESULT)0x80004005)
#define E_OUTOFMEMORY         ((HRESULT)0x8007000E)
#define E_INVALIDARG          ((HRESULT)0x80070057)
#define DISP_E_BADINDEX       ((HRESULT)0x8002000B)
#define CLASS_E_NOAGGREGATION ((HRESULT)0x80040110)
#define REGDB_E_CLASSNOTREG   ((HRESULT)0x80040154)
#define STG_E_INVALIDFUNCTION ((HRESULT)0x80030001)

typedef struct GUID { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

enum { VT_EMPTY = 0, VT_BSTR = 8, VT_DISPATCH = 9, VT_UNKNOWN = 13 };

/* 24 bytes on 64-bit: the type at offset 0, the value at offset 8. */
typedef struct VARIANT {
    uint16_t vt, reserved1, reserved2, reserved3;
    union {
        int64_t ll;
        double dbl;
        BSTR bstr;
        struct Iface *punk;
        void *record[2];
    } u;
} VARIANT;

/* One interface pointer of an object: its vtable and the object it belongs to. */
typedef struct Iface { void *const *vtbl; struct Object *self; } Iface;

#define MAX_FACES 3

typedef struct Class Class;

/* The head of every object; a class's own fields follow it. */
typedef struct Object {
    Iface face[MAX_FACES];
    volatile int32_t refs;
    const Class *cls;
} Object;

/* An interface id an object answers to, and which of its faces serves it. */
typedef struct IfaceEntry { const GUID *iid; int face; } IfaceEntry;

struct Class {
    GUID clsid;
    size_t size;
    void *const *vtbls[MAX_FACES];
    const IfaceEntry *ifaces;          /* ended by a NULL iid */
    void (*fini)(Object *obj);         /* frees what the object holds, or NULL */
    void (*init)(Object *obj);         /* sets a new object's first values, or NULL */
};

/* IUnknown, shared by every vtable as its first three slots. */
HRESULT com_QueryInterface(Iface *self, const GUID *riid, void **ppv);
uint32_t com_AddRef(Iface *self);
uint32_t com_Release(Iface *self);
#define IUNKNOWN_SLOTS (void *)com_QueryInterface, (void *)com_AddRef, (void *)com_Release

Object *com_new(const Class *cls);
int guid_equal(const GUID *a, const GUID *b);

/* Calls slot n of an interface pointer that may be another library's object. */
#define VCALL(itf, n, type, ...) (((type)((itf)->vtbl[n]))((itf), ##__VA_ARGS__))

/* BSTRs as Mono allocates and frees them: a 4-byte length in bytes before the characters, a
   2-byte 0 after them, one block from malloc. */
BSTR bstr_alloc(const WCHAR *text, uint32_t chars);
BSTR bstr_copy(BSTR s);                /* NULL stays NULL */
void bstr_free(BSTR s);
uint32_t bstr_len(BSTR s);             /* in characters */
uint32_t wstr_len(const WCHAR *s);     /* up to the terminating 0 */

void variant_copy(VARIANT *dst, const VARIANT *src);
void variant_clear(VARIANT *v);
int variant_equal(const VARIANT *a, const VARIANT *b);

extern const GUID IID_IUnknown;

#endif

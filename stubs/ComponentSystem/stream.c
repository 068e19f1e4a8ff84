/*
 * Stand-in for the component system's native library (ComponentSystem.231): MemoryStream, a
 * growable in-memory byte stream served through IMelvirenStreamEx, IStream and ISequentialStream
 * (one vtable serves all three).
 */
#include <stdlib.h>
#include <string.h>
#include "com.h"

static const GUID IID_ISequentialStream = {0x0c733a30, 0x2a1c, 0x11ce, {0xad, 0xe5, 0x00, 0xaa, 0x00, 0x44, 0x77, 0x3d}};
static const GUID IID_IStream = {0x0000000c, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IMelvirenStreamEx = {0x7890D3F7, 0x8885, 0x46CF, {0x92, 0x7D, 0xA6, 0x60, 0xF6, 0x59, 0x37, 0x54}};

/* The STATSTG that ANSSTATSTG mirrors: 80 bytes on 64-bit. */
typedef struct STATSTG {
    WCHAR *name;
    uint32_t type;
    uint64_t size;
    uint32_t times[6];
    uint32_t mode, locks_supported;
    GUID clsid;
    uint32_t state_bits, reserved;
} STATSTG;

typedef struct Bytes { uint8_t *data; uint64_t size, capacity; } Bytes;

/* A stream made by new owns its bytes; a clone reads and writes its owner's, and keeps the owner
   alive, with a position of its own. */
typedef struct MemoryStream { Object base; Bytes own; Bytes *shared; Iface *owner; uint64_t position; } MemoryStream;
#define STREAM(itf) ((MemoryStream *)(itf)->self)
#define BYTES(s) ((s)->shared ? (s)->shared : &(s)->own)

typedef HRESULT (*WriteFn)(Iface *, const uint8_t *, uint32_t, uint32_t *);

/* Grows with zeros or truncates. */
static HRESULT resize(Bytes *b, uint64_t size)
{
    if (size > b->capacity) {
        uint64_t capacity = b->capacity * 2 > size ? b->capacity * 2 : size;
        uint8_t *data = realloc(b->data, capacity);
        if (data == NULL)
            return E_OUTOFMEMORY;
        b->data = data;
        b->capacity = capacity;
    }
    if (size > b->size)
        memset(b->data + b->size, 0, size - b->size);
    b->size = size;
    return S_OK;
}

/* Bytes there are from the position on, at most cb. */
static uint64_t available(MemoryStream *s, uint64_t cb)
{
    uint64_t size = BYTES(s)->size;
    uint64_t left = s->position < size ? size - s->position : 0;
    return cb < left ? cb : left;
}

static HRESULT stream_Read(Iface *self, uint8_t *pv, uint32_t cb, uint32_t *read)
{
    MemoryStream *s = STREAM(self);
    uint32_t n = (uint32_t)available(s, cb);
    memcpy(pv, BYTES(s)->data + s->position, n);
    s->position += n;
    *read = n;
    return S_OK;
}

static HRESULT stream_Write(Iface *self, const uint8_t *pv, uint32_t cb, uint32_t *written)
{
    MemoryStream *s = STREAM(self);
    Bytes *b = BYTES(s);
    uint64_t end = s->position + cb;
    if (end > b->size && resize(b, end) != S_OK)
        return E_OUTOFMEMORY;
    memcpy(b->data + s->position, pv, cb);
    s->position = end;
    *written = cb;
    return S_OK;
}

static HRESULT stream_Seek(Iface *self, int64_t move, uint32_t origin, uint64_t *position)
{
    MemoryStream *s = STREAM(self);
    int64_t from;
    switch (origin) {
    case 0: from = 0; break;
    case 1: from = (int64_t)s->position; break;
    case 2: from = (int64_t)BYTES(s)->size; break;
    default: return STG_E_INVALIDFUNCTION;
    }
    if (from + move < 0)
        return STG_E_INVALIDFUNCTION;
    s->position = (uint64_t)(from + move);
    *position = s->position;
    return S_OK;
}

static HRESULT stream_SetSize(Iface *self, uint64_t size)
{
    return resize(BYTES(STREAM(self)), size);
}

static HRESULT stream_CopyTo(Iface *self, Iface *target, uint64_t cb, uint64_t *read, uint64_t *written)
{
    MemoryStream *s = STREAM(self);
    uint32_t n = (uint32_t)available(s, cb), done = 0;
    /* A copy first, since the target may be a clone whose Write moves these very bytes. */
    uint8_t *copy = malloc(n ? n : 1);
    HRESULT hr;
    if (copy == NULL)
        return E_OUTOFMEMORY;
    memcpy(copy, BYTES(s)->data + s->position, n);
    s->position += n;
    hr = VCALL(target, 4, WriteFn, copy, n, &done);
    free(copy);
    *read = n;
    *written = done;
    return hr;
}

/* A memory stream has nothing to commit or revert. */
static HRESULT stream_Commit(Iface *self, uint32_t flags)
{
    (void)self; (void)flags;
    return S_OK;
}

static HRESULT stream_Revert(Iface *self)
{
    (void)self;
    return S_OK;
}

/* Memory streams do not lock regions. */
static HRESULT stream_LockRegion(Iface *self, uint64_t offset, uint64_t cb, uint32_t type)
{
    (void)self; (void)offset; (void)cb; (void)type;
    return STG_E_INVALIDFUNCTION;
}

static HRESULT stream_Stat(Iface *self, STATSTG *stat, uint32_t flags)
{
    (void)flags;
    memset(stat, 0, sizeof *stat);
    stat->type = 2;                    /* STGTY_STREAM */
    stat->size = BYTES(STREAM(self))->size;
    return S_OK;
}

extern const Class MemoryStreamClass;

static HRESULT stream_Clone(Iface *self, Iface **clone)
{
    MemoryStream *s = STREAM(self);
    MemoryStream *c = (MemoryStream *)com_new(&MemoryStreamClass);
    *clone = NULL;
    if (c == NULL)
        return E_OUTOFMEMORY;
    c->shared = BYTES(s);
    c->owner = s->owner ? s->owner : &s->base.face[0];
    com_AddRef(c->owner);
    c->position = s->position;
    *clone = &c->base.face[0];
    return S_OK;
}

static HRESULT stream_GetSizeUsed(Iface *self, uint64_t *size)
{
    *size = BYTES(STREAM(self))->size;
    return S_OK;
}

static void stream_fini(Object *obj)
{
    MemoryStream *s = (MemoryStream *)obj;
    if (s->owner != NULL)
        com_Release(s->owner);
    free(s->own.data);
}

static void *const stream_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)stream_Read, (void *)stream_Write, (void *)stream_Seek,
    (void *)stream_SetSize, (void *)stream_CopyTo, (void *)stream_Commit, (void *)stream_Revert,
    (void *)stream_LockRegion, (void *)stream_LockRegion, (void *)stream_Stat, (void *)stream_Clone,
    (void *)stream_GetSizeUsed,
};
static const IfaceEntry stream_ifaces[] = {
    {&IID_IMelvirenStreamEx, 0}, {&IID_IStream, 0}, {&IID_ISequentialStream, 0}, {NULL, 0},
};

const Class MemoryStreamClass = {
    {0x91ea3d15, 0x4d64, 0x460d, {0x84, 0x5f, 0x1e, 0x6c, 0xfe, 0x2b, 0x55, 0xf8}},
    sizeof(MemoryStream), {stream_vtbl}, stream_ifaces, stream_fini,
};

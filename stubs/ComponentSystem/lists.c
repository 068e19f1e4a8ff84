/*
 * Stand-in for the component system's native library (ComponentSystem.231): the list classes.
 * VariantColl keeps its own copies of the VARIANTs it is given; VariantEnum walks a snapshot.
 */
#include <stdlib.h>
#include <string.h>
#include "com.h"

static const GUID IID_ICollectionCpp = {0x038FA374, 0x9153, 0x4523, {0x86, 0xDF, 0x16, 0x07, 0x77, 0x3E, 0x6F, 0x1E}};
static const GUID IID_IListCpp = {0x419d2525, 0x29f3, 0x4c7f, {0x94, 0x7c, 0x18, 0x3c, 0xfd, 0xf6, 0xc8, 0xfc}};
static const GUID IID_IEnumeratorCpp = {0xb395fbc1, 0x0680, 0x4e73, {0x91, 0x9e, 0xf4, 0x0a, 0x24, 0x12, 0xe5, 0x7b}};

typedef struct VariantArray { VARIANT *items; int32_t count, capacity; } VariantArray;

/* Makes room for one more item; 0 when memory runs out. */
static int grow(void **items, int32_t count, int32_t *capacity, size_t item_size)
{
    if (count == *capacity) {
        int32_t capacity2 = *capacity ? *capacity * 2 : 8;
        void *items2 = realloc(*items, (size_t)capacity2 * item_size);
        if (items2 == NULL)
            return 0;
        *items = items2;
        *capacity = capacity2;
    }
    return 1;
}

static void array_clear(VariantArray *a)
{
    int32_t i;
    for (i = 0; i < a->count; i++)
        variant_clear(&a->items[i]);
    free(a->items);
    memset(a, 0, sizeof *a);
}

/* ---- VariantEnum (IEnumeratorCpp) ---- */

/* steps counts the MoveNext calls that found an item: the current item is steps - 1. */
typedef struct VariantEnum { Object base; VariantArray snapshot; int32_t steps; } VariantEnum;
#define ENUM(itf) ((VariantEnum *)(itf)->self)

static HRESULT enum_get_Current(Iface *self, VARIANT *current)
{
    VariantEnum *e = ENUM(self);
    memset(current, 0, sizeof *current);
    if (e->steps > 0 && e->steps <= e->snapshot.count)
        variant_copy(current, &e->snapshot.items[e->steps - 1]);
    return S_OK;
}

static uint8_t enum_MoveNext(Iface *self)
{
    VariantEnum *e = ENUM(self);
    if (e->steps <= e->snapshot.count)
        e->steps++;
    return e->steps <= e->snapshot.count;
}

static void enum_Reset(Iface *self)
{
    ENUM(self)->steps = 0;
}

static void enum_fini(Object *obj)
{
    array_clear(&((VariantEnum *)obj)->snapshot);
}

static void *const enum_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)enum_get_Current, (void *)enum_MoveNext, (void *)enum_Reset,
};
static const IfaceEntry enum_ifaces[] = { {&IID_IEnumeratorCpp, 0}, {NULL, 0} };

const Class VariantEnumClass = {
    {0x505ee90f, 0x1617, 0x40a8, {0xa9, 0x7c, 0x0d, 0xf7, 0xe1, 0x3d, 0x1d, 0xb5}},
    sizeof(VariantEnum), {enum_vtbl}, enum_ifaces, enum_fini,
};

/* ---- VariantColl (IListCpp, ICollectionCpp: one vtable serves both) ---- */

typedef struct VariantColl { Object base; VariantArray list; } VariantColl;
#define COLL(itf) (&((VariantColl *)(itf)->self)->list)

static HRESULT coll_get_Count(Iface *self, int32_t *count)
{
    *count = COLL(self)->count;
    return S_OK;
}

static HRESULT coll_GetEnumerator(Iface *self, Iface **enumerator)
{
    VariantArray *list = COLL(self);
    VariantEnum *e = (VariantEnum *)com_new(&VariantEnumClass);
    int32_t i;
    *enumerator = NULL;
    if (e == NULL)
        return E_OUTOFMEMORY;
    e->snapshot.items = calloc(list->count ? list->count : 1, sizeof(VARIANT));
    if (e->snapshot.items == NULL) {
        com_Release(&e->base.face[0]);
        return E_OUTOFMEMORY;
    }
    e->snapshot.capacity = list->count;
    for (i = 0; i < list->count; i++)
        variant_copy(&e->snapshot.items[i], &list->items[i]);
    e->snapshot.count = list->count;
    *enumerator = &e->base.face[0];
    return S_OK;
}

static int32_t coll_IndexOf(Iface *self, VARIANT item)
{
    VariantArray *list = COLL(self);
    int32_t i;
    for (i = 0; i < list->count; i++)
        if (variant_equal(&list->items[i], &item))
            return i;
    return -1;
}

static uint8_t coll_Contains(Iface *self, VARIANT item)
{
    return coll_IndexOf(self, item) >= 0;
}

static HRESULT coll_Insert(Iface *self, int32_t index, VARIANT item)
{
    VariantArray *list = COLL(self);
    if (index < 0 || index > list->count)
        return DISP_E_BADINDEX;
    if (!grow((void **)&list->items, list->count, &list->capacity, sizeof(VARIANT)))
        return E_OUTOFMEMORY;
    memmove(&list->items[index + 1], &list->items[index], (size_t)(list->count - index) * sizeof(VARIANT));
    variant_copy(&list->items[index], &item);
    list->count++;
    return S_OK;
}

static int32_t coll_Add(Iface *self, VARIANT item)
{
    int32_t index = COLL(self)->count;
    return coll_Insert(self, index, item) == S_OK ? index : -1;
}

static void coll_Clear(Iface *self)
{
    array_clear(COLL(self));
}

static HRESULT coll_get_Item(Iface *self, int32_t index, VARIANT *item)
{
    VariantArray *list = COLL(self);
    if (index < 0 || index >= list->count)
        return DISP_E_BADINDEX;
    variant_copy(item, &list->items[index]);
    return S_OK;
}

static HRESULT coll_RemoveAt(Iface *self, int32_t index)
{
    VariantArray *list = COLL(self);
    if (index < 0 || index >= list->count)
        return DISP_E_BADINDEX;
    variant_clear(&list->items[index]);
    list->count--;
    memmove(&list->items[index], &list->items[index + 1], (size_t)(list->count - index) * sizeof(VARIANT));
    return S_OK;
}

static HRESULT coll_Remove(Iface *self, VARIANT item)
{
    int32_t index = coll_IndexOf(self, item);
    return index < 0 ? S_OK : coll_RemoveAt(self, index);
}

static void coll_fini(Object *obj)
{
    array_clear(&((VariantColl *)obj)->list);
}

static void *const coll_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)coll_get_Count, (void *)coll_GetEnumerator, (void *)coll_Contains,
    (void *)coll_Add, (void *)coll_Clear, (void *)coll_IndexOf, (void *)coll_Insert,
    (void *)coll_get_Item, (void *)coll_Remove, (void *)coll_RemoveAt,
};
static const IfaceEntry coll_ifaces[] = { {&IID_IListCpp, 0}, {&IID_ICollectionCpp, 0}, {NULL, 0} };

const Class VariantCollClass = {
    {0x7e9a4972, 0x2019, 0x48e2, {0xbe, 0x89, 0xdc, 0xaa, 0xb1, 0xbb, 0xb3, 0x4e}},
    sizeof(VariantColl), {coll_vtbl}, coll_ifaces, coll_fini,
};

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

/* A growable array of items of one size; VariantColl and VariantEnum hold VARIANTs in it and
   DoubleColl doubles. */
typedef struct Array { void *items; int32_t count, capacity; } Array;
#define VARIANTS(a) ((VARIANT *)(a)->items)
#define DOUBLES(a) ((double *)(a)->items)

static int in_range(const Array *a, int32_t index)
{
    return index >= 0 && index < a->count;
}

/* Opens a place at index (0..count) for one more item, which the caller fills. */
static HRESULT array_open(Array *a, size_t item_size, int32_t index)
{
    char *items;
    if (index < 0 || index > a->count)
        return DISP_E_BADINDEX;
    if (a->count == a->capacity) {
        int32_t capacity = a->capacity ? a->capacity * 2 : 8;
        void *grown = realloc(a->items, (size_t)capacity * item_size);
        if (grown == NULL)
            return E_OUTOFMEMORY;
        a->items = grown;
        a->capacity = capacity;
    }
    items = a->items;
    memmove(items + (index + 1) * item_size, items + index * item_size, (size_t)(a->count - index) * item_size);
    a->count++;
    return S_OK;
}

/* Closes the place of the item at index, which must be in range. */
static void array_close(Array *a, size_t item_size, int32_t index)
{
    char *items = a->items;
    a->count--;
    memmove(items + index * item_size, items + (index + 1) * item_size, (size_t)(a->count - index) * item_size);
}

static void variants_clear(Array *a)
{
    int32_t i;
    for (i = 0; i < a->count; i++)
        variant_clear(&VARIANTS(a)[i]);
    free(a->items);
    memset(a, 0, sizeof *a);
}

/* ---- VariantEnum (IEnumeratorCpp) ---- */

/* steps counts the MoveNext calls that found an item: the current item is steps - 1. */
typedef struct VariantEnum { Object base; Array snapshot; int32_t steps; } VariantEnum;
#define ENUM(itf) ((VariantEnum *)(itf)->self)

static HRESULT enum_get_Current(Iface *self, VARIANT *current)
{
    VariantEnum *e = ENUM(self);
    memset(current, 0, sizeof *current);
    if (e->steps > 0 && e->steps <= e->snapshot.count)
        variant_copy(current, &VARIANTS(&e->snapshot)[e->steps - 1]);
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
    variants_clear(&((VariantEnum *)obj)->snapshot);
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

typedef struct VariantColl { Object base; Array list; } VariantColl;
#define COLL(itf) (&((VariantColl *)(itf)->self)->list)

static HRESULT coll_get_Count(Iface *self, int32_t *count)
{
    *count = COLL(self)->count;
    return S_OK;
}

static HRESULT coll_GetEnumerator(Iface *self, Iface **enumerator)
{
    Array *list = COLL(self);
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
        variant_copy(&VARIANTS(&e->snapshot)[i], &VARIANTS(list)[i]);
    e->snapshot.count = list->count;
    *enumerator = &e->base.face[0];
    return S_OK;
}

static int32_t coll_IndexOf(Iface *self, VARIANT item)
{
    Array *list = COLL(self);
    int32_t i;
    for (i = 0; i < list->count; i++)
        if (variant_equal(&VARIANTS(list)[i], &item))
            return i;
    return -1;
}

static uint8_t coll_Contains(Iface *self, VARIANT item)
{
    return coll_IndexOf(self, item) >= 0;
}

static HRESULT coll_Insert(Iface *self, int32_t index, VARIANT item)
{
    Array *list = COLL(self);
    HRESULT hr = array_open(list, sizeof(VARIANT), index);
    if (hr == S_OK)
        variant_copy(&VARIANTS(list)[index], &item);
    return hr;
}

static int32_t coll_Add(Iface *self, VARIANT item)
{
    int32_t index = COLL(self)->count;
    return coll_Insert(self, index, item) == S_OK ? index : -1;
}

static void coll_Clear(Iface *self)
{
    variants_clear(COLL(self));
}

static HRESULT coll_get_Item(Iface *self, int32_t index, VARIANT *item)
{
    Array *list = COLL(self);
    if (!in_range(list, index))
        return DISP_E_BADINDEX;
    variant_copy(item, &VARIANTS(list)[index]);
    return S_OK;
}

static HRESULT coll_RemoveAt(Iface *self, int32_t index)
{
    Array *list = COLL(self);
    if (!in_range(list, index))
        return DISP_E_BADINDEX;
    variant_clear(&VARIANTS(list)[index]);
    array_close(list, sizeof(VARIANT), index);
    return S_OK;
}

static HRESULT coll_Remove(Iface *self, VARIANT item)
{
    int32_t index = coll_IndexOf(self, item);
    return index < 0 ? S_OK : coll_RemoveAt(self, index);
}

static void coll_fini(Object *obj)
{
    variants_clear(&((VariantColl *)obj)->list);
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

/* ---- DoubleColl (IListDoubleCpp): VariantColl's rules over doubles, Count in the last slot ---- */

static const GUID IID_IListDoubleCpp = {0x593d0e6e, 0xafdb, 0x4127, {0xb6, 0x3b, 0x68, 0x7a, 0xf9, 0x77, 0x11, 0x39}};

typedef struct DoubleColl { Object base; Array list; } DoubleColl;
#define DCOLL(itf) (&((DoubleColl *)(itf)->self)->list)

static int32_t dcoll_IndexOf(Iface *self, double item)
{
    Array *list = DCOLL(self);
    int32_t i;
    for (i = 0; i < list->count; i++)
        if (DOUBLES(list)[i] == item)
            return i;
    return -1;
}

static uint8_t dcoll_Contains(Iface *self, double item)
{
    return dcoll_IndexOf(self, item) >= 0;
}

static HRESULT dcoll_Insert(Iface *self, int32_t index, double item)
{
    Array *list = DCOLL(self);
    HRESULT hr = array_open(list, sizeof(double), index);
    if (hr == S_OK)
        DOUBLES(list)[index] = item;
    return hr;
}

static int32_t dcoll_Add(Iface *self, double item)
{
    int32_t index = DCOLL(self)->count;
    return dcoll_Insert(self, index, item) == S_OK ? index : -1;
}

static void dcoll_Clear(Iface *self)
{
    DCOLL(self)->count = 0;
}

static HRESULT dcoll_get_Item(Iface *self, int32_t index, double *item)
{
    Array *list = DCOLL(self);
    if (!in_range(list, index))
        return DISP_E_BADINDEX;
    *item = DOUBLES(list)[index];
    return S_OK;
}

static HRESULT dcoll_RemoveAt(Iface *self, int32_t index)
{
    Array *list = DCOLL(self);
    if (!in_range(list, index))
        return DISP_E_BADINDEX;
    array_close(list, sizeof(double), index);
    return S_OK;
}

static HRESULT dcoll_Remove(Iface *self, double item)
{
    int32_t index = dcoll_IndexOf(self, item);
    return index < 0 ? S_OK : dcoll_RemoveAt(self, index);
}

static HRESULT dcoll_get_Count(Iface *self, int32_t *count)
{
    *count = DCOLL(self)->count;
    return S_OK;
}

static void dcoll_fini(Object *obj)
{
    free(((DoubleColl *)obj)->list.items);
}

static void *const dcoll_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)dcoll_Contains, (void *)dcoll_Add, (void *)dcoll_Clear,
    (void *)dcoll_IndexOf, (void *)dcoll_Insert, (void *)dcoll_get_Item, (void *)dcoll_Remove,
    (void *)dcoll_RemoveAt, (void *)dcoll_get_Count,
};
static const IfaceEntry dcoll_ifaces[] = { {&IID_IListDoubleCpp, 0}, {NULL, 0} };

const Class DoubleCollClass = {
    {0x540a2535, 0x4ab1, 0x4a3d, {0x82, 0x04, 0xd3, 0xe5, 0x81, 0x46, 0x34, 0x06}},
    sizeof(DoubleColl), {dcoll_vtbl}, dcoll_ifaces, dcoll_fini,
};

/*
 * Stand-in for the component system's native library (ComponentSystem.231): the record classes
 * ErrorInfoImpl, EventInfoCppImpl and ObjectSafetyImpl.
 */
#include <stdlib.h>
#include <string.h>
#include "com.h"

/* ---- ErrorInfoImpl: IErrorInfo, ISupportErrorInfo and ICreateErrorInfo on one object, so that
   what is set through the Create face reads back through the Info face ---- */

static const GUID IID_IErrorInfo = {0x1CF2B120, 0x547D, 0x101B, {0x8E, 0x65, 0x08, 0x00, 0x2B, 0x2B, 0xD1, 0x19}};
static const GUID IID_ISupportErrorInfo = {0xDF0B3D60, 0x548F, 0x101B, {0x8E, 0x65, 0x08, 0x00, 0x2B, 0x2B, 0xD1, 0x19}};
static const GUID IID_ICreateErrorInfo = {0x22F03340, 0x547D, 0x101B, {0x8E, 0x65, 0x08, 0x00, 0x2B, 0x2B, 0xD1, 0x19}};

enum { SOURCE, DESCRIPTION, HELP_FILE, TEXTS };

typedef struct ErrorInfo { Object base; GUID guid; int has_guid; BSTR text[TEXTS]; uint32_t help_context; } ErrorInfo;
#define ERRORINFO(itf) ((ErrorInfo *)(itf)->self)

static HRESULT get_text(Iface *self, int which, BSTR *text)
{
    *text = bstr_copy(ERRORINFO(self)->text[which]);
    return S_OK;
}

static HRESULT set_text(Iface *self, int which, const WCHAR *text)
{
    ErrorInfo *e = ERRORINFO(self);
    bstr_free(e->text[which]);
    e->text[which] = text == NULL ? NULL : bstr_alloc(text, wstr_len(text));
    return S_OK;
}

static HRESULT error_GetGUID(Iface *self, GUID *guid)
{
    *guid = ERRORINFO(self)->guid;
    return S_OK;
}

static HRESULT error_GetSource(Iface *self, BSTR *text) { return get_text(self, SOURCE, text); }
static HRESULT error_GetDescription(Iface *self, BSTR *text) { return get_text(self, DESCRIPTION, text); }
static HRESULT error_GetHelpFile(Iface *self, BSTR *text) { return get_text(self, HELP_FILE, text); }

static HRESULT error_GetHelpContext(Iface *self, uint32_t *context)
{
    *context = ERRORINFO(self)->help_context;
    return S_OK;
}

static HRESULT error_InterfaceSupportsErrorInfo(Iface *self, const GUID *riid)
{
    ErrorInfo *e = ERRORINFO(self);
    return e->has_guid && guid_equal(riid, &e->guid) ? S_OK : E_FAIL;
}

static HRESULT error_SetGUID(Iface *self, const GUID *guid)
{
    ErrorInfo *e = ERRORINFO(self);
    e->guid = *guid;
    e->has_guid = 1;
    return S_OK;
}

static HRESULT error_SetSource(Iface *self, const WCHAR *text) { return set_text(self, SOURCE, text); }
static HRESULT error_SetDescription(Iface *self, const WCHAR *text) { return set_text(self, DESCRIPTION, text); }
static HRESULT error_SetHelpFile(Iface *self, const WCHAR *text) { return set_text(self, HELP_FILE, text); }

static HRESULT error_SetHelpContext(Iface *self, uint32_t context)
{
    ERRORINFO(self)->help_context = context;
    return S_OK;
}

static void error_fini(Object *obj)
{
    int i;
    for (i = 0; i < TEXTS; i++)
        bstr_free(((ErrorInfo *)obj)->text[i]);
}

static void *const error_info_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)error_GetGUID, (void *)error_GetSource, (void *)error_GetDescription,
    (void *)error_GetHelpFile, (void *)error_GetHelpContext,
};
static void *const support_error_info_vtbl[] = { IUNKNOWN_SLOTS, (void *)error_InterfaceSupportsErrorInfo };
static void *const create_error_info_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)error_SetGUID, (void *)error_SetSource, (void *)error_SetDescription,
    (void *)error_SetHelpFile, (void *)error_SetHelpContext,
};
static const IfaceEntry error_ifaces[] = {
    {&IID_IErrorInfo, 0}, {&IID_ISupportErrorInfo, 1}, {&IID_ICreateErrorInfo, 2}, {NULL, 0},
};

const Class ErrorInfoImplClass = {
    {0xf8b1fff7, 0x2232, 0x4990, {0x8c, 0xad, 0x68, 0xe4, 0x1d, 0x98, 0x48, 0x89}},
    sizeof(ErrorInfo), {error_info_vtbl, support_error_info_vtbl, create_error_info_vtbl},
    error_ifaces, error_fini,
};

/* ---- EventInfoCppImpl (IEventInfoCpp): Name, Source and Topic, each a copy of the BSTR set ---- */

static const GUID IID_IEventInfoCpp = {0xf1f98028, 0x68fc, 0x4ac8, {0xb4, 0x3e, 0x7c, 0x8c, 0x24, 0xfe, 0xe3, 0x3a}};

enum { NAME, EVENT_SOURCE, TOPIC, FIELDS };

typedef struct EventInfo { Object base; BSTR field[FIELDS]; } EventInfo;
#define EVENTINFO(itf) ((EventInfo *)(itf)->self)

static HRESULT get_field(Iface *self, int which, BSTR *value)
{
    *value = bstr_copy(EVENTINFO(self)->field[which]);
    return S_OK;
}

static HRESULT put_field(Iface *self, int which, BSTR value)
{
    EventInfo *e = EVENTINFO(self);
    bstr_free(e->field[which]);
    e->field[which] = bstr_copy(value);
    return S_OK;
}

static HRESULT event_get_Name(Iface *self, BSTR *value) { return get_field(self, NAME, value); }
static HRESULT event_put_Name(Iface *self, BSTR value) { return put_field(self, NAME, value); }
static HRESULT event_get_Source(Iface *self, BSTR *value) { return get_field(self, EVENT_SOURCE, value); }
static HRESULT event_put_Source(Iface *self, BSTR value) { return put_field(self, EVENT_SOURCE, value); }
static HRESULT event_get_Topic(Iface *self, BSTR *value) { return get_field(self, TOPIC, value); }
static HRESULT event_put_Topic(Iface *self, BSTR value) { return put_field(self, TOPIC, value); }

static void event_fini(Object *obj)
{
    int i;
    for (i = 0; i < FIELDS; i++)
        bstr_free(((EventInfo *)obj)->field[i]);
}

static void *const event_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)event_get_Name, (void *)event_put_Name, (void *)event_get_Source,
    (void *)event_put_Source, (void *)event_get_Topic, (void *)event_put_Topic,
};
static const IfaceEntry event_ifaces[] = { {&IID_IEventInfoCpp, 0}, {NULL, 0} };

const Class EventInfoCppImplClass = {
    {0x32f2da91, 0x8d8c, 0x40e3, {0xbe, 0x51, 0x2b, 0x66, 0xe5, 0x70, 0x47, 0x13}},
    sizeof(EventInfo), {event_vtbl}, event_ifaces, event_fini,
};

/* ---- ObjectSafetyImpl (IObjectSafety, and IObjectSafetyExt on the same vtable extended by its
   supported-option members) ---- */

static const GUID IID_IObjectSafety = {0xCB5BDC81, 0x93C1, 0x11CF, {0x8F, 0x20, 0x00, 0x80, 0x5F, 0x2C, 0xD0, 0x64}};
static const GUID IID_IObjectSafetyExt = {0x9e91a4da, 0x653a, 0x44c6, {0x85, 0x5b, 0x70, 0xf4, 0x81, 0x3b, 0xa0, 0x8e}};

/* INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA */
#define DEFAULT_SUPPORTED_OPTIONS 0x3

typedef struct ObjectSafety { Object base; int64_t enabled; intptr_t supported; } ObjectSafety;
#define SAFETY(itf) ((ObjectSafety *)(itf)->self)

static HRESULT safety_GetInterfaceSafetyOptions(Iface *self, const GUID *riid, int64_t *supported, int64_t *enabled)
{
    (void)riid;
    *supported = SAFETY(self)->supported;
    *enabled = SAFETY(self)->enabled;
    return S_OK;
}

static HRESULT safety_SetInterfaceSafetyOptions(Iface *self, const GUID *riid, int64_t mask, int64_t enabled)
{
    ObjectSafety *s = SAFETY(self);
    (void)riid;
    if (mask & ~(int64_t)s->supported)
        return E_FAIL;
    s->enabled = (s->enabled & ~mask) | (enabled & mask);
    return S_OK;
}

static intptr_t safety_GetSupportedOptions(Iface *self)
{
    return SAFETY(self)->supported;
}

static void safety_SetSupportedOptions(Iface *self, intptr_t supported)
{
    SAFETY(self)->supported = supported;
}

static void safety_init(Object *obj)
{
    ((ObjectSafety *)obj)->supported = DEFAULT_SUPPORTED_OPTIONS;
}

static void *const safety_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)safety_GetInterfaceSafetyOptions, (void *)safety_SetInterfaceSafetyOptions,
    (void *)safety_GetSupportedOptions, (void *)safety_SetSupportedOptions,
};
static const IfaceEntry safety_ifaces[] = { {&IID_IObjectSafety, 0}, {&IID_IObjectSafetyExt, 0}, {NULL, 0} };

const Class ObjectSafetyImplClass = {
    {0xca99d99c, 0x702c, 0x447f, {0x98, 0x19, 0xed, 0x29, 0xee, 0xff, 0x1d, 0x4c}},
    sizeof(ObjectSafety), {safety_vtbl}, safety_ifaces, NULL, safety_init,
};

/*
 * Stand-in for the component system's native library (ComponentSystem.231): GeneralValidation,
 * a licence-style validity check. This stand-in answers as a licence server that always refuses:
 * no item is ever valid.
 */
#include "com.h"

static const GUID IID_IValidation = {0x4cf7c7ce, 0x7b3c, 0x4c28, {0x8e, 0x05, 0x53, 0xee, 0xde, 0x19, 0xda, 0x44}};

static void validation_Initialize(Iface *self)
{
    (void)self;
}

static uint8_t validation_IsInitializing(Iface *self)
{
    (void)self;
    return 0;
}

static uint8_t validation_CheckValidity(Iface *self, int32_t item)
{
    (void)self; (void)item;
    return 0;
}

/* No item of the list is valid: the list of valid ones is empty. */
static BSTR validation_GetValidityByList(Iface *self, BSTR list)
{
    (void)self; (void)list;
    return bstr_alloc(NULL, 0);
}

static BSTR validation_GetValiditySource(Iface *self, int32_t item)
{
    (void)self; (void)item;
    return bstr_alloc(NULL, 0);
}

static void *const validation_vtbl[] = {
    IUNKNOWN_SLOTS, (void *)validation_Initialize, (void *)validation_IsInitializing,
    (void *)validation_Initialize /* WaitForInitialization: nothing to wait for */,
    (void *)validation_CheckValidity, (void *)validation_GetValidityByList,
    (void *)validation_GetValiditySource, (void *)validation_GetValiditySource /* GetValidityRequirement */,
};
static const IfaceEntry validation_ifaces[] = { {&IID_IValidation, 0}, {NULL, 0} };

const Class GeneralValidationClass = {
    {0x5cb1b843, 0x8af0, 0x4582, {0x8e, 0x3e, 0x1f, 0x0a, 0x4e, 0xf6, 0xe0, 0x24}},
    sizeof(Object), {validation_vtbl}, validation_ifaces, NULL,
};

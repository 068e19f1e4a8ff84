/*
 * A three-state setting in which True is 0, so a default or uninitialized value reads as True.
 */
namespace Melviren.ComponentSystem
{
    public enum CppEventForceDpPrefix
    {
        True = 0,
        False = 1,
        Null = 2,
    }
}

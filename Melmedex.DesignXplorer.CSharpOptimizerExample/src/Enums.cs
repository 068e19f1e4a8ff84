/*
 * Internal kinds onto which host goal, constraint and variable types are mapped, selecting the
 * branches in scoring and point generation.
 */
using XPlorer = Melmedex.DesignXplorer.API.Optimization;

namespace Melmedex.DesignXplorer.CSharpOptimizerExample
{
    enum MyConstraintType
    {
        LessThan = 0,
        GreaterThan = 1,
        EqualTo = 2,
        Between = 3,
    }

    enum MyObjectiveType
    {
        Minimize = 0,
        Maximize = 1,
        SeekTarget = 2,
    }

    enum MyVariableType
    {
        Continuous = 0,
        Continuouslist = 1,
        Integerlist = 2,
    }
}

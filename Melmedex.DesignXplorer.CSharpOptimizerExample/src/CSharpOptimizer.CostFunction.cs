/*
 * Scores a calculated design point as one number, where lower means better. Each objective adds a
 * term that shrinks as the point improves, each constraint adds a signed violation, and
 * CostFunction sums them. The kinds and limits come from the dictionaries filled by AddObjective
 * and AddConstraint, and outputs are read with get_Value, so the point must already be calculated.
 */
using System;
using System.Linq;

using XPlorer = Melmedex.DesignXplorer.API.Optimization;

namespace Melmedex.DesignXplorer.CSharpOptimizerExample
{
    public partial class CSharpOptimizer
    {
        /// <summary>
        /// Returns 0 for ids not in _objectives. Maximize is negated so that minimizing the total
        /// still favours larger outputs. SeekTarget uses the distance to the goal stored at index
        /// 0, e.g. goal 10 and output 7.5 give 2.5.
        /// </summary>
        private double ComputeObjectiveFunction(XPlorer.IOptimizationPoint point, string objectiveid)
        {
            double f = 0.0;
            if (_objectives.Contains(objectiveid))
            {
                MyObjectiveType type = _objectivetype[objectiveid];
                switch (type)
                {
                    case MyObjectiveType.Minimize:
                        f = Convert.ToDouble(point.get_Value(objectiveid));
                        break;
                    case MyObjectiveType.Maximize:
                        f = -Convert.ToDouble(point.get_Value(objectiveid));
                        break;
                    case MyObjectiveType.SeekTarget:
                        f = Math.Abs(Convert.ToDouble(_objectivesvalues[objectiveid][0]) - Convert.ToDouble(point.get_Value(objectiveid)));
                        break;
                    default: break;
                }
            }
            return f;
        }

        /// <summary>
        /// Positive when the constraint is violated, zero or negative when it holds, e.g. LessThan
        /// 5 with output 3 gives -2 and with output 8 gives 3; unknown ids give 0.
        /// </summary>
        private double ComputeConstraintFunction(XPlorer.IOptimizationPoint point, string constraintid)
        {
            double g = 0.0;
            if (_constraints.Contains(constraintid))
            {
                MyConstraintType type = _constrainttype[constraintid];
                switch (type)
                {
                    case MyConstraintType.LessThan:
                        g = Convert.ToDouble(point.get_Value(constraintid)) - Convert.ToDouble(_constraintsvalues[constraintid][0]);
                        break;
                    case MyConstraintType.GreaterThan:
                        g = Convert.ToDouble(_constraintsvalues[constraintid][0]) - Convert.ToDouble(point.get_Value(constraintid));
                        break;
                    case MyConstraintType.EqualTo:
                        g = Math.Abs(Convert.ToDouble(point.get_Value(constraintid)) - Convert.ToDouble(_constraintsvalues[constraintid][0]));
                        break;
                    // Takes the larger boundary excess: bounds 2 and 6 with output 7 give max(-5,
                    // 1) = 1, while inside the band both terms are negative.
                    case MyConstraintType.Between:
                        double g1 = Convert.ToDouble(_constraintsvalues[constraintid][0]) - Convert.ToDouble(point.get_Value(constraintid));
                        double g2 = Convert.ToDouble(point.get_Value(constraintid)) - Convert.ToDouble(_constraintsvalues[constraintid][1]);
                        g = Math.Max(g1, g2);
                        break;
                    default: break;
                }
            }
            return g;
        }

        /// <summary>
        /// Unweighted sum, so the negative slack of a satisfied constraint lowers the total too.
        /// </summary>
        private double CostFunction(XPlorer.IOptimizationPoint point)
        {
            double f = _objectives.Sum(id => ComputeObjectiveFunction(point, id));
            double g = _constraints.Sum(id => ComputeConstraintFunction(point, id));
            return f + g;
        }
    }
}

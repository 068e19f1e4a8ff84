/*
 * Snaps a value to lower + k·interval within the bounds, clamping out-of-range values and passing
 * it through unchanged for a nonpositive interval. For example, 2.7 in [1, 4] with step 0.5 gives
 * index 3, so 2.5.
 */
using System;
using System.Linq;

namespace Melmedex.DesignXplorer.CSharpOptimizerExample
{
    public partial class CSharpOptimizer
    {
        private double RoundToNearestGridValue(double val, double lowerbound, double upperbound, double gridinterval)
        {
            if (gridinterval <= 0)
            {
                return val;
            }

            if (val < lowerbound)
            {
                return lowerbound;
            }

            if (val > upperbound)
            {
                return upperbound;
            }

            int nearestGridIndex = (int)Math.Round((val - lowerbound) / gridinterval);

            // Bounds 0 and 1, step 0.6, value 1.0 give index 2, i.e. 1.2, which Math.Min clamps to
            // 1.
            return Math.Min(lowerbound + gridinterval * nearestGridIndex, upperbound);
        }
    }
}

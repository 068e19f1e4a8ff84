/*
 * Builds one uncalculated design point by drawing a random value for each registered parameter, in
 * _parameters order. IDs come from the shared _ptIdx counter and draws from _random, which
 * put_Setting reseeds. With the same seed and the same registration order, a run repeats the same
 * sequence. Run calls this repeatedly and then sends the points for calculation.
 */
using System;
using System.Globalization;
using System.Linq;

using XPlorer = Melmedex.DesignXplorer.API.Optimization;

namespace Melmedex.DesignXplorer.CSharpOptimizerExample
{
    public partial class CSharpOptimizer
    {
        private XPlorer.IOptimizationPoint GenerateRandomPoint()
        {
            XPlorer.IOptimizationPoint point = new XPlorer.DXOptimizationPoint();

            // The counter advances for every point, including those Run later rejects, so IDs stay
            // unique and can key Run's cost map.
            point.ID = "DP" + Convert.ToString(_ptIdx, CultureInfo.InvariantCulture);
            _ptIdx++;

            // Created here only when no seed setting has been applied yet.
            if (_random == null)
                _random = new Random(_seedValue);

            int count = _parameters.Count;
            for (int i = 0; i < count; i++)
            {
                string id = _parameters[i];
                MyVariableType type = _parametertype[id];

                switch (type)
                {
                    case MyVariableType.Continuous:
                        double rnd = this._random.NextDouble();
                        // These unboxing casts need the bounds to be boxed doubles, as
                        // AddDoubleVariable stores them.
                        double lowerbound = (double)_parametersvalues[id][0];
                        double upperbound = (double)_parametersvalues[id][1];
                        // Uniform in [lower, upper) because NextDouble stays below 1, e.g. rnd
                        // 0.25 with bounds 2 and 10 gives 4.
                        double val = rnd * (upperbound - lowerbound) + lowerbound;
                        // If 3 elements, the third is the grid interval. Let's round the value with this step.
                        if (_parametersvalues[id].Count > 2)
                        {
                            double gridint = (double)_parametersvalues[id][2];
                            val = RoundToNearestGridValue(val, lowerbound, upperbound, gridint);
                        }

                        point.put_Value(id, val);
                        break;
                    case MyVariableType.Continuouslist:
                        int noOfElements = _parametersvalues[id].Count();
                        // Next(n) returns an index from 0 to n-1, so each listed value is equally
                        // likely; the cast succeeds only for a boxed double element.
                        int listindex = _random.Next(noOfElements);
                        double listval = (double)_parametersvalues[id][listindex];
                        point.put_Value(id, listval);
                        break;
                    case MyVariableType.Integerlist:
                        int listsize = _parametersvalues[id].Count();
                        int intlistindex = _random.Next(listsize);
                        // Unboxing to int succeeds only when the list element is a boxed int.
                        int listintegerval = (int)_parametersvalues[id][intlistindex];
                        point.put_Value(id, listintegerval);
                        break;
                    default: break;
                }
            }

            return point;
        }
    }
}

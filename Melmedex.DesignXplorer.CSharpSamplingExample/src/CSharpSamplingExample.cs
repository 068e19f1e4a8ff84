/*
 * Picks points spread out over the parameter space by greedy maximin selection from random
 * candidates. The host registers parameters through the Add methods and settings through
 * put_Setting, checks CanRun, then calls Run and reads Samples. Run draws twice as many uniform
 * random candidates as requested samples. It then keeps moving the candidate farthest from all
 * existing and already chosen points into the result. Distances are squared Euclidean over raw
 * parameter values, and the smallest pairwise distance among new samples is kept for the
 * MinDistance setting, while Services must be set before SeedValue is put or Run is called, since
 * both log through it.
 */
using Melviren.ComponentSystem;
using Melmedex.DesignXplorer.API.Common;
using Melmedex.DesignXplorer.API.Optimization;
using Melmedex.DesignXplorer.API.Sampling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melmedex.DesignXplorer.CSharpSamplingExample
{
    /// <summary>
    /// How a parameter is sampled: Continuous draws uniformly between two bounds, while the two
    /// list kinds pick one of their registered values at random.
    /// </summary>
    enum MyVariableType
    {
        Continuous,
        Continuouslist,
        Integerlist,
    }

    enum MyObjectiveType
    {
        Minimize,
        Maximize,
        SeekTarget,
    }

    enum MyConstraintType
    {
        LessThan,
        GreaterThan,
        EqualTo,
        Between,
    }

    public class CSharpSampling : ISamplingMethod
    {
        public const string MethodName = "CSharpSampling";

        private IServices _services;

        // Settings
        private int _numberOfSamples;

        /// <summary>
        /// Parameter ids in registration order; this order drives the loop in GenerateRandomPoint
        /// and the distance sums.
        /// </summary>
        private List<string> _parameters = new List<string>();

        // Parameter types
        private Dictionary<string, MyVariableType> _parametertype = new Dictionary<string, MyVariableType>();

        /// <summary>
        /// Set by AddParameterRelationship; once true, CanRun refuses to run.
        /// </summary>
        private bool _hasParameterRelationship;

        // Parameter values
        private Dictionary<string, List<object>> _parametersvalues = new Dictionary<string, List<object>>();

        /// <summary>
        /// Stays 0 when SeedValue is never put, so GenerateRandomPoint then seeds the generator
        /// with 0.
        /// </summary>
        private int _seedValue;
        private Random _random;

        // Samples
        private List<IPoint> _samples = new List<IPoint>();
        /// <summary>
        /// Candidate pool filled by Run; chosen candidates are removed from it and the rest stay
        /// behind.
        /// </summary>
        private List<IPoint> _randomsamples = new List<IPoint>();

        // MinMax Min Distance
        private double _maxmindist;
        /// <summary>
        /// Gives each generated point its DP id; it is not reset between runs, so ids keep rising.
        /// </summary>
        private int _ptIdx;

        public CSharpSampling()
        {
        }

        #region ISamplingMethod Members

        public IServices Services
        {
            set
            {
                _services = value;
            }
        }

        /// <summary>
        /// Returns the stored value boxed, or null for any name not handled; MinDistance holds a
        /// value only after Run.
        /// </summary>
        public object get_Setting(string propertyName)
        {
            object propertyValue = null;
            switch (propertyName)
            {
                case "NumberOfSamples":
                    propertyValue = _numberOfSamples;
                    break;
                case "SeedValue":
                    propertyValue = _seedValue;
                    break;
                case "MinDistance":
                    propertyValue = _maxmindist;
                    break;
            }

            return propertyValue;
        }

        /// <summary>
        /// Unknown names are ignored, and the unboxing casts throw if the value is not a boxed int.
        /// </summary>
        public void put_Setting(string propertyName, object propertyValue)
        {
            switch (propertyName)
            {
                case "NumberOfSamples":
                    _numberOfSamples = (int)propertyValue;
                    break;

                case "SeedValue":
                    _seedValue = (int)propertyValue;
                    // Putting SeedValue replaces the generator, so the same seed reproduces the
                    // same candidate sequence; _services must already be set for this log call.
                    _services.PublishLogMessage("Random Generator Initialized with seed value = "+_seedValue+"\n");
                    _random = new Random(_seedValue);
                    break;
            }
        }

        /// <summary>
        /// Stores the bounds as a two-item list read back by GenerateRandomPoint; a duplicate id
        /// makes Dictionary.Add throw.
        /// </summary>
        public void AddDoubleVariable(string id, double lowerbound, double upperbound, double initialvalue)
        {
            _parameters.Add(id);
            _parametertype.Add(id, MyVariableType.Continuous);
            List<object> values = new List<object>();
            values.Add(lowerbound);
            values.Add(upperbound);
            _parametersvalues.Add(id, values);
        }

        /// <summary>
        /// Copies the allowed values out of the host list; GenerateRandomPoint unboxes a picked
        /// entry as int.
        /// </summary>
        public void AddIntegerListVariable(string id, IListCpp values, int initialvalue)
        {
            _parameters.Add(id);
            _parametertype.Add(id, MyVariableType.Integerlist);
            List<object> list = new List<object>();
            int count = values.Count;
            for (int i = 0; i < count; i++)
            {
                list.Add(values[i]);
            }
            _parametersvalues.Add(id, list);
        }

        /// <summary>
        /// Same as the integer list, but a picked entry is unboxed as double.
        /// </summary>
        public void AddDoubleListVariable(string id, IListCpp values, double initialvalue)
        {
            _parameters.Add(id);
            _parametertype.Add(id, MyVariableType.Continuouslist);
            List<object> list = new List<object>();
            int count = values.Count;
            for (int i = 0; i < count; i++)
            {
                list.Add(values[i]);
            }
            _parametersvalues.Add(id, list);
        }

        public void AddOutput(string outputid)
        {
        }

        /// <summary>
        /// Only records that a relationship exists; the expressions and type are not stored.
        /// </summary>
        public void AddParameterRelationship(string variableid, string leftexpresssion, string rightexpression, enumParameterRelationshipType type)
        {
            _hasParameterRelationship = true;
        }

        /// <summary>
        /// Checks run in order and the first failure wins, so having no parameters is reported even
        /// when the sample count is also out of range.
        /// </summary>
        public bool CanRun(out string message)
        {
            if (_parameters.Count == 0)
            {
                message = "You need to specify one parameter at least.";
                return false;
            }

            if (_numberOfSamples <= 0 || _numberOfSamples > 10000)
            {
                message = "Number of Samples must be positive and lower than or equal to 10000.";
                return false;
            }

            if (_hasParameterRelationship)
            {
                message = "Parameter Relationships not supported.";
                return false;
            }

            message = string.Empty;
            return true;
        }

        public void Run()
        {
            IListCpp pts = _services.ExistingPoints;
            int actualcount = 0;

            _samples = new List<IPoint>();
            _randomsamples.Clear();
            List<IPoint> enabledpts = new List<IPoint>();

            // A null ExistingPoints counts as zero points.
            int count = (pts != null ? pts.Count : 0);

            //Synchronize with existing embedded sampling in DX (only points having identical values on parameters as DOE points can be taken into account)
            for (int i = 0; i < count; i++)
            {
                // Existing points join the enabled set, so new samples are pushed away from them
                // as well.
                IPoint pt = pts[i] as IPoint;
                enabledpts.Add(pt);
            }

            _services.PublishLogMessage("Number of Existing Points = " + count.ToString() + "\n");
            _services.PublishLogMessage("Generation of random points...\n");

            //Generate two times more random Suggested points than _numberOfSamples (as if they were infeasible) 
            for (int i = 0; i < _numberOfSamples * 10 && actualcount < _numberOfSamples * 2; actualcount++, i++)
            {
                // Both counters rise together, so the 2n bound stops the loop first: for 50
                // requested samples, 100 candidates are drawn, and for a count of zero none are.
                IPoint pt = GenerateRandomPoint();
                _randomsamples.Add(pt);
            }

            // Existing points count toward the total: 50 requested with 20 existing gives min(100,
            // 30) = 30 new samples; when existing points already reach the request, the result is
            // zero or negative and nothing is added.
            int nbnewsamples = Math.Min(actualcount, _numberOfSamples - count);
            for (int i = 0; i < nbnewsamples; i++)
            {
                // Reached only for the first pick when there were no existing points; any
                // candidate is as good as another then.
                if (enabledpts.Count == 0)
                {
                    //Initialize the first suggested point
                    IPoint pt = _randomsamples[0];
                    enabledpts.Add(pt);
                    _samples.Add(pt);
                    _randomsamples.RemoveAt(0);
                }
                else
                {
                    //Find the random point p having the maximum of its distances to its closest enabled point (or infeasible point)
                    double maxmindist = 0.0;
                    int farthestindex = 0;
                    for (int j = 0; j < _randomsamples.Count; j++)
                    {
                        IPoint pt = _randomsamples[j];
                        double mindist = double.MaxValue;
                        // The inner loop stops once mindist falls to the current best, since this
                        // candidate can no longer win; this prunes work without changing the
                        // choice.
                        for (int k = 0; k < enabledpts.Count && mindist > maxmindist; k++)
                        {
                            IPoint pt2 = enabledpts[k];
                            double dist = GetDist2(pt, pt2);
                            if (dist < mindist)
                            {
                                mindist = dist;
                            }
                        }
                        // The strict comparison keeps the earliest candidate on ties; if every
                        // candidate coincides with an enabled point, index 0 is taken.
                        if (mindist > maxmindist)
                        {
                            maxmindist = mindist;
                            farthestindex = j;
                        }
                    }

                    //Insert point into the list of enabled points and remove it from random samples
                    IPoint pt2add = _randomsamples[farthestindex];
                    // The chosen point joins the enabled set so later picks keep away from it too.
                    enabledpts.Add(pt2add);
                    _samples.Add(pt2add);
                    _randomsamples.RemoveAt(farthestindex);
                }
            }

            //Compute maxmindist
            _maxmindist = MinDistance();
            // actualcount is zero only when no candidates were drawn, which happens when the
            // sample count is not positive.
            if (actualcount == 0)
            {
                _services.PublishLogMessage("No feasible point!\n");
            }
        }

        public IListCpp Samples
        {
            get
            {
                // Returns null rather than an empty collection when Run chose nothing; otherwise
                // copies the chosen points into a new VariantColl on each read.
                if (_samples == null || _samples.Count == 0)
                    return null;
                IListCpp results = new VariantColl();
                int count = _samples.Count;
                for (int i = 0; i < count; i++)
                {
                    results.Add(_samples[i]);
                }

                return results;
            }
        }
        /// <summary>
        /// Generate a random point.
        /// </summary>
        private IPoint GenerateRandomPoint()
        {
            IPoint pt = new DXOptimizationPoint();
            // The id is built from _ptIdx, for example DP0 then DP1, using the invariant culture.
            pt.ID = "DP" + System.Convert.ToString(_ptIdx, System.Globalization.CultureInfo.InvariantCulture);
            _ptIdx++;

            // Seeds lazily with _seedValue when SeedValue was never put.
            if(_random == null)
            {
                _services.PublishLogMessage("Random Generator Initialized with seed value = " + _seedValue+ "\n");
                _random = new Random(_seedValue);
            }

            int nbvar = _parameters.Count;
            for (int i = 0; i < nbvar; i++)
            {
                string id = _parameters[i];
                MyVariableType type = _parametertype[id];
                switch (type)
                {
                    case MyVariableType.Continuous:
                        {
                            double rnd = _random.NextDouble();
                            double min = (double)_parametersvalues[id][0];
                            double max = (double)_parametersvalues[id][1];
                            // NextDouble is in [0, 1), so values fall in [min, max); with bounds 2
                            // and 6 and rnd 0.25 the value is 3.
                            double value = min + rnd * (max - min);
                            pt.put_Value(id, value);
                            break;
                        }
                    case MyVariableType.Continuouslist:
                        {
                            int nbval = _parametersvalues[id].Count();
                            // Next(nbval) gives an index from 0 to nbval-1 with each registered
                            // value equally likely; an empty list gives index 0 and the lookup
                            // throws.
                            int rnd = _random.Next(nbval);
                            double value = (double)_parametersvalues[id][rnd];
                            pt.put_Value(id, value);
                            break;
                        }
                    case MyVariableType.Integerlist:
                        {
                            int nbval = _parametersvalues[id].Count();
                            int rnd = _random.Next(nbval);
                            int value = (int)_parametersvalues[id][rnd];
                            pt.put_Value(id, value);
                            break;
                        }
                }
            }

            return pt;
        }

        /// <summary>
        /// Min pairwise distance between points
        /// </summary>
        private double MinDistance()
        {
            // Only the new samples are compared, not the existing points; with fewer than two
            // samples no pair exists and the result is the square root of double.MaxValue.
            double mindist = double.MaxValue;
            int actualcount = _samples.Count;
            int nbparam = _parameters.Count;

            for (int l = 1; l < actualcount; l++)
            {
                IPoint pt = _samples[l];
                for (int i = 0; i < l; i++)
                {
                    double dist2 = 0.0;
                    IPoint pt2 = _samples[i];

                    // Stops summing once the partial sum reaches the current minimum, since this
                    // pair can then no longer be closer.
                    for (int j = 0; j < nbparam && dist2 < mindist; j++)
                    {
                        string parameterid = _parameters[j];
                        double diff = Convert.ToDouble(pt.get_Value(parameterid)) - Convert.ToDouble(pt2.get_Value(parameterid));
                        dist2 += diff * diff;
                    }

                    if (dist2 < mindist)
                        mindist = dist2;
                }
            }
            // Works in squared distances and takes one root at the end; a closest pair differing
            // by 3 and 4 gives 25 and returns 5.
            return Math.Sqrt(mindist);
        }

        private double GetDist2(IPoint pti, IPoint ptj)
        {
            double diff;
            double dist2 = 0.0;
            int nbparam = _parameters.Count;
            for (int j = 0; j < nbparam; j++)
            {
                string parameterid = _parameters[j];
                diff = Convert.ToDouble(pti.get_Value(parameterid)) - Convert.ToDouble(ptj.get_Value(parameterid));
                dist2 += diff * diff;
            }
            return dist2;
        }
        #endregion

    }
}

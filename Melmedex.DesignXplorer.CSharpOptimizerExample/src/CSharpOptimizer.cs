/*
 * Implements a random-sampling optimizer that the host drives through its interfaces. Add* calls
 * register parameters, objectives and constraints in id lists with parallel dictionaries,
 * put_Setting stores counts and the seed, and CanRun validates them. Run draws random points,
 * drops those failing parameter relationships and has the services calculate the rest in batches.
 * It then ranks the updated points by CostFunction and keeps the cheapest as candidates, which the
 * Candidates property returns. Registration must precede Run, because generation and scoring read
 * only what the Add* methods stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;



using Melviren.ComponentSystem;
using XPlorer = Melmedex.DesignXplorer.API.Optimization;
using DXCommon = Melmedex.DesignXplorer.API.Common;


namespace Melmedex.DesignXplorer.CSharpOptimizerExample
{
    /// <summary>
    /// <para>This optimization method uses a simple sampling algorithm.
    /// 1st step: in the predefined parameters space N individual are randomly generated
    /// 2nd step: they are calculated
    /// 3rd step: an objective/cost function is calculated on all of them
    /// 4th step: they are sorted by ascending value of the previously computed objective/cost function
    /// 5th step: the first defined number of points are used as candidates
    /// 6th step: it is concluded</para>
    /// </summary>
    public partial class CSharpOptimizer : XPlorer.IOptimizationMethod,
                                            DXCommon.IMethod,
                                            XPlorer.IGridSupport
    {
        /// <summary>
        /// Your optimization engine library name.
        /// </summary>
        public const string MethodName = "CSharpOptimizer";
        

        /// <summary>
        /// Host services that Run uses for calculation, logging, progress and history; assigned
        /// through Services and required before Run.
        /// </summary>
        XPlorer.IOptimizationServices _optServices;
        /// <summary>
        /// Parameter ids in registration order, which fixes the order of random draws for every
        /// point.
        /// </summary>
        List<string> _parameters = new List<string>();
        Dictionary<string, MyVariableType> _parametertype = new Dictionary<string, MyVariableType>();
        /// <summary>
        /// Per parameter: [lower, upper] plus an optional grid interval for continuous ones, or the
        /// allowed values for list ones.
        /// </summary>
        Dictionary<string, List<object>> _parametersvalues = new Dictionary<string, List<object>>();
        List<string> _objectives = new List<string>();
        Dictionary<string, MyObjectiveType> _objectivetype = new Dictionary<string, MyObjectiveType>();
        /// <summary>
        /// Empty for Minimize and Maximize; the goal at index 0 for SeekTarget.
        /// </summary>
        Dictionary<string, List<object>> _objectivesvalues = new Dictionary<string, List<object>>();
        List<string> _constraints = new List<string>();
        Dictionary<string, MyConstraintType> _constrainttype = new Dictionary<string, MyConstraintType>();
        /// <summary>
        /// One limit for LessThan, GreaterThan and EqualTo; lower and upper bound for Between.
        /// </summary>
        Dictionary<string, List<object>> _constraintsvalues = new Dictionary<string, List<object>>();

        int _numberOfSamples = default;
        int _maximumNumberOfCandidates = default;
        /// <summary>
        /// Increased by Run and reported through the MyNumberOfEvaluations setting; Run does not
        /// reset it.
        /// </summary>
        int _numberOfEvaluations = default;
        /// <summary>
        /// Set once any relationship is registered, making Run have every generated point checked.
        /// </summary>
        bool _hasParameterRelationship = false;

        int _seedValue = default;
        /// <summary>
        /// Created by put_Setting when the seed is set, or lazily by GenerateRandomPoint.
        /// </summary>
        Random _random = null;
        /// <summary>
        /// Point ID counter; Run does not reset it, so IDs keep growing across runs.
        /// </summary>
        int _ptIdx = default;
        /// <summary>
        /// Best points of the last Run in ascending cost; null while Run is in progress.
        /// </summary>
        List<XPlorer.IOptimizationPoint> _candidates = new List<XPlorer.IOptimizationPoint>();


        /// <summary>
        /// Default public constructor.  A public constructor is required for DesignXplorer to instantiate this
        /// component
        /// </summary>
        public CSharpOptimizer()
        {
        }


        public XPlorer.IOptimizationServices Services
        {
            set
            {
                _optServices = value;
            }
        }

        /// <summary>
        /// Returns the stored int boxed, or null for unknown names.
        /// </summary>
        public object get_Setting(string propertyName)
        {
            switch (propertyName)
            {
                case "MyNumberOfSamples":
                    return _numberOfSamples;
                case "MyMaximumNumberOfCandidates":
                    return _maximumNumberOfCandidates;
                case "MyNumberOfEvaluations":
                    return _numberOfEvaluations;
                case "MySeedValue":
                    return _seedValue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each value is unboxed to int, so anything but a boxed int makes the cast throw.
        /// MyNumberOfEvaluations falls into the default branch, so it cannot be set here.
        /// </summary>
        public void put_Setting(string propertyName, object propertyValue)
        {
            switch (propertyName)
            {
                case "MyNumberOfSamples":
                    _numberOfSamples = (int)propertyValue;
                    break;
                case "MyMaximumNumberOfCandidates":
                    _maximumNumberOfCandidates = (int)propertyValue;
                    break;
                case "MySeedValue":
                    _seedValue = (int)propertyValue;
                    // Reseeding on every seed change makes runs with the same seed reproduce the
                    // same points.
                    _random = new Random(_seedValue);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the candidates into a new host collection on each read; gives null when there are
        /// none, including while Run is working.
        /// </summary>
        public IListCpp Candidates
        {
            get
            {
                if (_candidates == null || _candidates.Count == 0)
                    return null;

                IListCpp candidates = new VariantColl();
                int count = _candidates.Count;
                for (int i = 0; i < count; i++)
                    candidates.Add(_candidates[i]);
                return candidates;
            }
        }

        /// <summary>
        /// Stores only the bounds and ignores the initial value; a repeated id makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        public void AddDoubleVariable(string id, double lowerbound, double upperbound, double initialvalue)
        {
            _parameters.Add(id);

            // MyVariableType
            _parametertype.Add(id, MyVariableType.Continuous);

            List<object> values = new List<object>();
            values.Add(lowerbound);
            values.Add(upperbound);

            // Range
            _parametersvalues.Add(id, values);
        }

        /// <summary>
        /// Copies the allowed values element by element; GenerateRandomPoint later picks one at
        /// random and unboxes it to int.
        /// </summary>
        public void AddIntegerListVariable(string id, IListCpp values, int initialvalue)
        {
            _parameters.Add(id);
            _parametertype.Add(id, MyVariableType.Integerlist);

            List<object> myValues = new List<object>();
            int count = values.Count;
            for (int i = 0; i < count; i++)
                myValues.Add(values[i]);
            _parametersvalues.Add(id, myValues);
        }

        public void AddDoubleListVariable(string id, IListCpp values, double initialvalue)
        {
            _parameters.Add(id);
            _parametertype.Add(id, MyVariableType.Continuouslist);

            List<object> myValues = new List<object>();
            int count = values.Count;
            for (int i = 0; i < count; i++)
                myValues.Add(values[i]);
            _parametersvalues.Add(id, myValues);
        }

        /// <summary>
        /// Ignored for unknown ids and for list variables. The interval becomes the third element,
        /// the index GenerateRandomPoint checks, so it must follow AddDoubleVariable for the same
        /// id.
        /// </summary>
        public void AddGridInterval(string id, double gridinterval)
        {
            if (!_parameters.Contains(id))
                return;

            MyVariableType variableType;
            if (!_parametertype.TryGetValue(id, out variableType))
                return;

            if (variableType != MyVariableType.Continuous)
                return;

            _parametersvalues[id].Add(gridinterval);
        }

        public void AddOutput(string outputid)
        {
            // Nothing to do
            // NA
        }

        public void AddCustomVariableProperty(string variableid, string propertyName, object propertyValue)
        {
            // Nothing to do
            // NA
        }

        /// <summary>
        /// Records only that relationships exist; the expressions are not kept, and Run asks the
        /// services to evaluate them per point.
        /// </summary>
        public void AddParameterRelationship(string variableid, string leftexpresssion, string rightexpression, DXCommon.enumParameterRelationshipType type)
        {
            _hasParameterRelationship = true;
        }

        /// <summary>
        /// Goals of type None are not registered. Importance is ignored, and Minimize and Maximize
        /// drop the goal value.
        /// </summary>
        public void AddObjective(string objectiveid, XPlorer.enumGoalType type, double goalvalue, double importance)
        {
            if (type == XPlorer.enumGoalType.enumGoalType_None)
                return;

            _objectives.Add(objectiveid);

            List<object> values = new List<object>();

            switch (type)
            {
                case XPlorer.enumGoalType.enumGoalType_Minimize:
                    _objectivetype.Add(objectiveid, MyObjectiveType.Minimize);
                    _objectivesvalues.Add(objectiveid, values);
                    break;
                case XPlorer.enumGoalType.enumGoalType_Maximize:
                    _objectivetype.Add(objectiveid, MyObjectiveType.Maximize);
                    _objectivesvalues.Add(objectiveid, values);
                    break;
                case XPlorer.enumGoalType.enumGoalType_Seek:
                    _objectivetype.Add(objectiveid, MyObjectiveType.SeekTarget);
                    values.Add(goalvalue);
                    _objectivesvalues.Add(objectiveid, values);
                    break;
                default: break;
            }
        }

        public void AddConstraint(string constraintid, XPlorer.enumConstraintType type, object constraintvalue1, object constraintvalue2, double importance, bool strictconstraint)
        {
            if (type == XPlorer.enumConstraintType.enumConstraintType_None)
                return;

            _constraints.Add(constraintid);
            List<object> values = new List<object>();
            switch (type)
            {
                case XPlorer.enumConstraintType.enumConstraintType_LessThan:
                    _constrainttype.Add(constraintid, MyConstraintType.LessThan);
                    values.Add(constraintvalue1);
                    _constraintsvalues.Add(constraintid, values);
                    break;
                case XPlorer.enumConstraintType.enumConstraintType_GreaterThan:
                    _constrainttype.Add(constraintid, MyConstraintType.GreaterThan);
                    values.Add(constraintvalue1);
                    _constraintsvalues.Add(constraintid, values);
                    break;
                case XPlorer.enumConstraintType.enumConstraintType_Equality:
                    _constrainttype.Add(constraintid, MyConstraintType.EqualTo);
                    values.Add(constraintvalue1);
                    _constraintsvalues.Add(constraintid, values);
                    break;
                case XPlorer.enumConstraintType.enumConstraintType_Between:
                    _constrainttype.Add(constraintid, MyConstraintType.Between);
                    values.Add(constraintvalue1);
                    values.Add(constraintvalue2);
                    _constraintsvalues.Add(constraintid, values);
                    break;
                default: break;
            }
        }

        public void AddCustomObjectiveProperty(string variableid, string propertyName, object propertyValue)
        {
            // Nothing to do
            // NA
        }

        public void AddCustomConstraintProperty(string variableid, string propertyName, object propertyValue)
        {
            // Nothing to do
            // NA
        }

        /// <summary>
        /// The checks run in this order and the first failure wins, e.g. 0 samples with 5
        /// candidates reports the candidate limit before the sample limit.
        /// </summary>
        public bool CanRun(out string message)
        {
            if (_parameters.Count == 0)
            {
                message = "You need to specify one parameter at least.";
                return false;
            }

            if (_objectives.Count == 0)
            {
                message = "You need to specify one objective at least.";
                return false;
            }

            if (_maximumNumberOfCandidates <= 0 || _maximumNumberOfCandidates > _numberOfSamples)
            {
                message = "Maximum Number of Candidates must be positive and lower than or equal to the Number of Samples.";
                return false;
            }

            if (_numberOfSamples <= 0 || _numberOfSamples > 10000)
            {
                message = "Number of Samples must be positive and lower than or equal to 10000.";
                return false;
            }

            message = String.Empty;
            return true;
        }

        public void Run()
        {
            // Cleared first so Candidates yields null until this run finishes, also when Run
            // returns early.
            _candidates = null;

            _optServices.PublishLogMessage("Generation of random points...\n");

            IListCpp generatedpoints = new VariantColl();

            int validpointscount = 0;
            // Stops at the requested count of valid points or after 100 attempts per requested
            // point, e.g. 50 samples allow at most 5000 draws; heavy rejection can leave fewer
            // points.
            for (int i = 0; i < _numberOfSamples * 100 && validpointscount < _numberOfSamples; i++)
            {
                XPlorer.IOptimizationPoint generatedpt = GenerateRandomPoint();

                if (_hasParameterRelationship)
                {
                    _optServices.CalculateParameterRelationshipsFromPoint(generatedpt);
                    // Rejected points are skipped but have already used an ID.
                    if (generatedpt.State == DXCommon.enumPointState.enumPointState_ParameterRelationshipError || generatedpt.State == DXCommon.enumPointState.enumPointState_Invalid)
                        continue;
                }

                generatedpoints.Add(generatedpt);
                validpointscount++;
            }

            if (validpointscount == 0)
            {
                _optServices.PublishLogMessage("No feasible point!\n");
                return;
            }

            _optServices.PublishLogMessage("Calculation of points...\n");

            // Calculation of the generated points, submitted in sets of about a tenth of them.
            int minGroupsQty = 10 > validpointscount ? validpointscount : 10;
            // Integer division sizes the batches: 25 points give a divisor of 10 and 2 per set, so
            // 13 sets are sent, the last with one point; 7 points give 7 sets of one.
            int nbPointPerSet = validpointscount / minGroupsQty;

            IListCpp pointSet = new VariantColl();
            int ptIdx = 0;
            int setIdx = 1;
            while (ptIdx < validpointscount)
            {
                // One collection is cleared and refilled for each set rather than allocated anew.
                pointSet.Clear();
                for (int it = 0; it < nbPointPerSet && ptIdx < validpointscount; it++, ptIdx++)
                    pointSet.Add(generatedpoints[ptIdx]);

                _optServices.CalculatePoints(pointSet);
                // Every set reports 10 as its progress value, whatever the number of sets.
                _optServices.PublishProgress(String.Format("Set #{0} calculated", setIdx), /* in % */ 10);
                setIdx++;

                // A stop request ends batching after the current set; the ranking still walks all
                // generated points but uses only those in the Updated state.
                if (_optServices.Stopped)
                    break;
            }

            Dictionary<string, double> costFunctionMap = new Dictionary<string, double>(generatedpoints.Count);
            IListCpp sortedpoints = new VariantColl();

            int pointCount = generatedpoints.Count;
            for (int i = 0; i < pointCount; i++)
            {
                XPlorer.IOptimizationPoint point = (XPlorer.IOptimizationPoint)generatedpoints[i];
                // Only updated points go to history and into the ranking.
                if (point.State == DXCommon.enumPointState.enumPointState_Updated)
                {
                    _optServices.PushHistoryPoint(point);

                    double cost = CostFunction(point);
                    costFunctionMap.Add(point.ID, cost);

                    // Insertion sort: a point goes before the first one with a strictly higher
                    // cost, so ties keep generation order, e.g. costs 3, 1, 3 end as 1, 3 (first),
                    // 3 (second).
                    int j = 0;
                    for (; j < sortedpoints.Count; j++)
                    {
                        XPlorer.IOptimizationPoint pt = (XPlorer.IOptimizationPoint)sortedpoints[j];
                        if (cost < costFunctionMap[pt.ID])
                            break;
                    }
                    sortedpoints.Insert(j, point);
                }
                // Counts every point that is not still Updating, failed ones included.
                if (point.State != DXCommon.enumPointState.enumPointState_Updating)
                    _numberOfEvaluations++;
            }

            _optServices.PublishLogMessage("Sort of points : generation of candidate points...\n");

            _candidates = new List<XPlorer.IOptimizationPoint>(_maximumNumberOfCandidates);
            // Takes up to the candidate limit from the front of the sorted list, fewer when fewer
            // points were updated; candidates are pushed to history a second time.
            for (int i = 0; i < _maximumNumberOfCandidates && i < sortedpoints.Count; i++)
            {
                XPlorer.IOptimizationPoint point = (XPlorer.IOptimizationPoint)sortedpoints[i];
                _candidates.Add(point);
                _optServices.PushHistoryPoint(point);
            }
        }

        /// <summary>
        /// Requests no post-processing of the candidates from the host.
        /// </summary>
        public XPlorer.enumPostProcessingType PostProcessingTypes
        {
            get 
            {
                return XPlorer.enumPostProcessingType.enumPostProcessingType_None;
            }
        }
    }
}

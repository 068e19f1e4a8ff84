// Stands in for the DesignXplorer host's API assembly: the types of optimization methods.
using System.Collections.Generic;
using Melviren.ComponentSystem;
using Melmedex.DesignXplorer.API.Common;

namespace Melmedex.DesignXplorer.API.Optimization
{
    public enum enumGoalType
    {
        enumGoalType_None,
        enumGoalType_Minimize,
        enumGoalType_Maximize,
        enumGoalType_Seek,
    }

    public enum enumConstraintType
    {
        enumConstraintType_None,
        enumConstraintType_LessThan,
        enumConstraintType_GreaterThan,
        enumConstraintType_Equality,
        enumConstraintType_Between,
    }

    public enum enumPostProcessingType
    {
        enumPostProcessingType_None,
    }

    public interface IOptimizationPoint : IPoint
    {
    }

    public interface IOptimizationServices
    {
        void PublishLogMessage(string message);
        void PublishProgress(string message, int percent);
        void CalculatePoints(IListCpp points);
        void CalculateParameterRelationshipsFromPoint(IOptimizationPoint point);
        void PushHistoryPoint(IOptimizationPoint point);
        bool Stopped { get; }
    }

    public interface IOptimizationMethod : IMethod
    {
        IOptimizationServices Services { set; }
        IListCpp Candidates { get; }
        void AddObjective(string objectiveid, enumGoalType type, double goalvalue, double importance);
        void AddConstraint(string constraintid, enumConstraintType type, object constraintvalue1, object constraintvalue2, double importance, bool strictconstraint);
        void AddCustomVariableProperty(string variableid, string propertyName, object propertyValue);
        void AddCustomObjectiveProperty(string variableid, string propertyName, object propertyValue);
        void AddCustomConstraintProperty(string variableid, string propertyName, object propertyValue);
        enumPostProcessingType PostProcessingTypes { get; }
    }

    public interface IGridSupport
    {
        void AddGridInterval(string id, double gridinterval);
    }

    /// <summary>
    /// The host's point. Public, so that it travels through a VariantColl and comes back as itself.
    /// </summary>
    public class DXOptimizationPoint : IOptimizationPoint
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public string ID { get; set; }

        public enumPointState State { get; set; }

        public object get_Value(string id)
        {
            _values.TryGetValue(id, out object value);
            return value;
        }

        public void put_Value(string id, object value)
        {
            _values[id] = value;
        }
    }
}

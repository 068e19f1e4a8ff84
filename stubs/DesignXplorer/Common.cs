// Stands in for the DesignXplorer host's API assembly: the types both kinds of method share.
using Melviren.ComponentSystem;

namespace Melmedex.DesignXplorer.API.Common
{
    public enum enumPointState
    {
        enumPointState_OutOfDate,
        enumPointState_Updating,
        enumPointState_Updated,
        enumPointState_ParameterRelationshipError,
        enumPointState_Invalid,
    }

    public enum enumParameterRelationshipType
    {
        enumParameterRelationshipType_LessThanOrEqual,
        enumParameterRelationshipType_GreaterThanOrEqual,
    }

    /// <summary>
    /// A design point: its values (parameters and outputs) by id, and its state.
    /// </summary>
    public interface IPoint
    {
        string ID { get; set; }
        object get_Value(string id);
        void put_Value(string id, object value);
        enumPointState State { get; set; }
    }

    public interface IMethod
    {
        object get_Setting(string propertyName);
        void put_Setting(string propertyName, object propertyValue);
        void AddDoubleVariable(string id, double lowerbound, double upperbound, double initialvalue);
        void AddIntegerListVariable(string id, IListCpp values, int initialvalue);
        void AddDoubleListVariable(string id, IListCpp values, double initialvalue);
        void AddOutput(string outputid);
        void AddParameterRelationship(string variableid, string leftexpresssion, string rightexpression, enumParameterRelationshipType type);
        bool CanRun(out string message);
        void Run();
    }
}

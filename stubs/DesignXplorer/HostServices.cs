// Stands in for the DesignXplorer host's part: the services it gives a method while it runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using Melviren.ComponentSystem;
using Melmedex.DesignXplorer.API.Common;
using Melmedex.DesignXplorer.API.Optimization;
using Melmedex.DesignXplorer.API.Sampling;

namespace Melmedex.DesignXplorer.API
{
    /// <summary>
    /// Calculates points with the caller's output functions, checks the caller's parameter
    /// relationships, and keeps what the method reports.
    /// </summary>
    public class HostServices : IOptimizationServices, IServices
    {
        public Dictionary<string, Func<IPoint, double>> Outputs = new Dictionary<string, Func<IPoint, double>>();
        public List<IPoint> Existing = new List<IPoint>();
        public List<IOptimizationPoint> History = new List<IOptimizationPoint>();
        public List<string> Log = new List<string>();
        public List<(string Message, int Percent)> Progress = new List<(string Message, int Percent)>();
        private readonly List<(string Left, string Right, enumParameterRelationshipType Type)> _relationships = new List<(string Left, string Right, enumParameterRelationshipType Type)>();

        public bool Stopped { get; set; }

        public IListCpp ExistingPoints
        {
            get
            {
                if (Existing.Count == 0)
                    return null;
                IListCpp points = new VariantColl();
                foreach (IPoint point in Existing)
                    points.Add(point);
                return points;
            }
        }

        /// <summary>
        /// Each side is a parameter id of the point, or else a number.
        /// </summary>
        public void AddParameterRelationship(string left, string right, enumParameterRelationshipType type)
        {
            _relationships.Add((left, right, type));
        }

        public void PublishLogMessage(string message)
        {
            Log.Add(message);
            Console.Write(message);
        }

        public void PublishProgress(string message, int percent)
        {
            Progress.Add((message, percent));
        }

        public void CalculatePoints(IListCpp points)
        {
            int count = points.Count;
            for (int i = 0; i < count; i++)
            {
                IPoint point = (IPoint)points[i];
                foreach (KeyValuePair<string, Func<IPoint, double>> output in Outputs)
                    point.put_Value(output.Key, output.Value(point));
                point.State = enumPointState.enumPointState_Updated;
            }
        }

        public void CalculateParameterRelationshipsFromPoint(IOptimizationPoint point)
        {
            foreach (var relationship in _relationships)
            {
                double left = ValueOf(point, relationship.Left);
                double right = ValueOf(point, relationship.Right);
                bool holds = relationship.Type == enumParameterRelationshipType.enumParameterRelationshipType_LessThanOrEqual ? left <= right : left >= right;
                if (!holds)
                    point.State = enumPointState.enumPointState_ParameterRelationshipError;
            }
        }

        public void PushHistoryPoint(IOptimizationPoint point)
        {
            History.Add(point);
        }

        private static double ValueOf(IPoint point, string side)
        {
            object value = point.get_Value(side);
            return value != null ? Convert.ToDouble(value) : double.Parse(side, CultureInfo.InvariantCulture);
        }
    }
}

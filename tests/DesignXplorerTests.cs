/*
 * Tests an optimizer and a sampling method through their common study API. A HostServices object
 * is given to each method as its Services. It supplies output formulas, existing points,
 * relationships and a stop flag, and it records evaluated points in History. The helpers below
 * build a configured study, and each test runs it, then compares the returned candidates or
 * samples with History or with settings the method writes back. The studies set Services first,
 * then variables, outputs and settings, and call Run last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melviren.ComponentSystem;
using Melmedex.DesignXplorer.API;
using Melmedex.DesignXplorer.API.Common;
using Melmedex.DesignXplorer.API.Optimization;
using Melmedex.DesignXplorer.API.Sampling;
using Melmedex.DesignXplorer.CSharpOptimizerExample;
using Melmedex.DesignXplorer.CSharpSamplingExample;
using Xunit;

namespace Melviren.ComponentSystem.Tests
{
    public class DesignXplorerTests
    {
        /// <summary>
        /// Short aliases for the long relationship enum members used by the sampling and
        /// relationship tests.
        /// </summary>
        private const enumParameterRelationshipType LessOrEqual = enumParameterRelationshipType.enumParameterRelationshipType_LessThanOrEqual;
        private const enumParameterRelationshipType GreaterOrEqual = enumParameterRelationshipType.enumParameterRelationshipType_GreaterThanOrEqual;

        /// <summary>
        /// A study with P1 in [0, 10] and an output Y = P1 to minimize.
        /// </summary>
        private static IOptimizationMethod Optimizer(HostServices host, int samples, int candidates)
        {
            // The caller's samples and candidates counts go into the method's settings, so each
            // test picks its own budget.
            IOptimizationMethod method = new CSharpOptimizer();
            method.Services = host;
            method.AddDoubleVariable("P1", 0.0, 10.0, 0.0);
            method.AddOutput("Y");
            // host.Outputs maps an output ID to a function of the point, so Y is computed from the
            // point's P1 value.
            host.Outputs["Y"] = p => (double)p.get_Value("P1");
            method.AddObjective("Y", enumGoalType.enumGoalType_Minimize, 0.0, 1.0);
            method.put_Setting("MyNumberOfSamples", samples);
            method.put_Setting("MyMaximumNumberOfCandidates", candidates);
            // A fixed seed setting gives every study built here the same configuration.
            method.put_Setting("MySeedValue", 3);
            return method;
        }

        private static ISamplingMethod Sampling(HostServices host, int samples, params string[] ids)
        {
            // Each ID gets the range [0, 1] with start value 0.5, and NumberOfSamples is the total
            // the run should reach.
            ISamplingMethod method = new CSharpSampling();
            method.Services = host;
            foreach (string id in ids)
                method.AddDoubleVariable(id, 0.0, 1.0, 0.5);
            method.put_Setting("NumberOfSamples", samples);
            return method;
        }

        private static List<IPoint> Points(IListCpp list)
        {
            // A null list gives an empty result instead of a null reference, and items are read by
            // index and cast to IPoint.
            return Enumerable.Range(0, list == null ? 0 : list.Count).Select(i => (IPoint)list[i]).ToList();
        }

        private static double Value(IPoint point, string id)
        {
            // The value comes back as object, and unboxing needs the exact stored type, which is
            // why integer-list values are cast to int further down.
            return (double)point.get_Value(id);
        }

        [Fact]
        public void OptimizerReturnsTheCheapestUpdatedPointsInOrder()
        {
            var host = new HostServices();
            IOptimizationMethod method = Optimizer(host, 20, 3);

            Assert.True(method.CanRun(out string message), message);
            method.Run();

            List<IPoint> candidates = Points(method.Candidates);
            // Candidates must be exactly the three lowest-Y distinct History points, in ascending
            // Y order.
            var cheapest = host.History.Distinct().OrderBy(p => Value(p, "Y")).Take(3);
            Assert.Equal(cheapest, candidates);
            Assert.All(candidates, p => Assert.Equal(enumPointState.enumPointState_Updated, p.State));
            // Twenty distinct evaluated points match both the sample budget and the
            // MyNumberOfEvaluations setting written back by the run.
            Assert.Equal(20, host.History.Distinct().Count());
            Assert.Equal(20, method.get_Setting("MyNumberOfEvaluations"));
        }

        [Fact]
        public void SamplingAddsTheMissingSamplesWithinBounds()
        {
            var host = new HostServices();
            ISamplingMethod method = Sampling(host, 5, "P1");
            // P2 is added after the helper, with its own range [10, 20], so the two variables have
            // different bounds.
            method.AddDoubleVariable("P2", 10.0, 20.0, 15.0);
            IPoint existing = new DXOptimizationPoint();
            existing.put_Value("P1", 0.5);
            existing.put_Value("P2", 15.0);
            // The existing point counts toward the five requested samples, so only four new ones
            // are expected, and the existing one is not returned.
            host.Existing.Add(existing);

            Assert.True(method.CanRun(out string message), message);
            method.Run();

            List<IPoint> samples = Points(method.Samples);
            Assert.Equal(4, samples.Count);
            Assert.All(samples, p => Assert.InRange(Value(p, "P1"), 0.0, 1.0));
            Assert.All(samples, p => Assert.InRange(Value(p, "P2"), 10.0, 20.0));
            Assert.DoesNotContain(existing, samples);
        }

        [Fact]
        public void CanRunRefusesIncompleteStudies()
        {
            IOptimizationMethod optimizer = new CSharpOptimizer();
            // CanRun reports one problem at a time: first no parameter, then no objective, then
            // more candidates than samples (3 against 2), until 2 against 2 passes.
            Assert.False(optimizer.CanRun(out string message));
            Assert.Contains("one parameter", message);
            optimizer.AddDoubleVariable("P1", 0.0, 1.0, 0.0);
            Assert.False(optimizer.CanRun(out message));
            Assert.Contains("one objective", message);
            optimizer.AddObjective("Y", enumGoalType.enumGoalType_Minimize, 0.0, 1.0);
            optimizer.put_Setting("MyNumberOfSamples", 2);
            optimizer.put_Setting("MyMaximumNumberOfCandidates", 3);
            Assert.False(optimizer.CanRun(out message));
            Assert.Contains("Candidates", message);
            optimizer.put_Setting("MyMaximumNumberOfCandidates", 2);
            Assert.True(optimizer.CanRun(out message));

            ISamplingMethod sampling = Sampling(new HostServices(), 2, "P1");
            Assert.True(sampling.CanRun(out message));
            // A sampling study that would run becomes unrunnable once a parameter relationship is
            // added.
            sampling.AddParameterRelationship("R1", "P1", "0.5", LessOrEqual);
            Assert.False(sampling.CanRun(out message));
            Assert.Contains("Relationships", message);
        }

        [Fact]
        public void EachSamplingRunStartsFromItsOwnCandidates()
        {
            // Two studies run one after the other with disjoint variables. The second one's
            // samples have no A1 value, so it uses only its own variables.
            ISamplingMethod first = Sampling(new HostServices(), 3, "A1", "A2");
            first.Run();
            ISamplingMethod second = Sampling(new HostServices(), 3, "B1");
            second.Run();

            Assert.Equal(3, Points(first.Samples).Count);
            Assert.All(Points(first.Samples), p => Assert.InRange(Value(p, "A1"), 0.0, 1.0));
            List<IPoint> samples = Points(second.Samples);
            Assert.Equal(3, samples.Count);
            Assert.All(samples, p => Assert.Null(p.get_Value("A1")));
            Assert.All(samples, p => Assert.InRange(Value(p, "B1"), 0.0, 1.0));
        }

        private static IListCpp Integers(params int[] values)
        {
            // VariantColl serves as the integer list, holding boxed ints.
            IListCpp list = new VariantColl();
            foreach (int value in values)
                list.Add(value);
            return list;
        }

        [Fact]
        public void IntegerListParametersAreReadAsNumbers()
        {
            ISamplingMethod sampling = Sampling(new HostServices(), 4, "P1");
            // P2 takes only the values 1, 2 and 3, starting at 1.
            sampling.AddIntegerListVariable("P2", Integers(1, 2, 3), 1);
            sampling.Run();
            List<IPoint> samples = Points(sampling.Samples);
            Assert.Equal(4, samples.Count);
            // Brute-force minimum Euclidean distance over the 6 pairs of 4 samples, using P1 and
            // the integer P2. It must match the MinDistance setting to 12 decimal places.
            double nearest = samples.SelectMany((p, i) => samples.Skip(i + 1).Select(q => Math.Sqrt(
                Math.Pow(Value(p, "P1") - Value(q, "P1"), 2) + Math.Pow((int)p.get_Value("P2") - (int)q.get_Value("P2"), 2)))).Min();
            Assert.Equal(nearest, (double)sampling.get_Setting("MinDistance"), 12);

            // LessThan 2 on P2 adds P2 - 2 to the cost of Y = P1.
            var host = new HostServices();
            IOptimizationMethod optimizer = Optimizer(host, 20, 3);
            optimizer.AddIntegerListVariable("P2", Integers(1, 2, 3), 1);
            optimizer.AddConstraint("P2", enumConstraintType.enumConstraintType_LessThan, 2.0, 0.0, 1.0, false);
            optimizer.Run();
            // Ranking by P1 + P2 gives the same order as P1 + P2 - 2, because a constant shift
            // does not change the order.
            var cheapest = host.History.Distinct().OrderBy(p => Value(p, "P1") + (int)p.get_Value("P2")).Take(3);
            Assert.Equal(cheapest, Points(optimizer.Candidates));
        }

        [Fact]
        public void GridRoundsAndConstraintReordersCandidates()
        {
            var host = new HostServices();
            // Five candidates are requested, and P1 is snapped to a 2.5 grid, so its values come
            // from 0, 2.5, 5, 7.5 and 10.
            IOptimizationMethod method = Optimizer(host, 20, 5);
            ((IGridSupport)method).AddGridInterval("P1", 2.5);
            // Z = 3 * P1 above 1 costs 1 - 3 * P1, so with Y = P1 the cost falls as P1 grows.
            method.AddOutput("Z");
            host.Outputs["Z"] = p => 3.0 * Value(p, "P1");
            // Total cost is P1 + 1 - 3 * P1 = 1 - 2 * P1. For example, P1 = 10 costs -19 and P1 =
            // 0 costs 1, so candidates come out in descending P1.
            method.AddConstraint("Z", enumConstraintType.enumConstraintType_GreaterThan, 1.0, 0.0, 1.0, false);

            method.Run();

            Assert.All(host.History, p => Assert.Equal(0.0, Value(p, "P1") % 2.5));
            List<double> p1 = Points(method.Candidates).Select(p => Value(p, "P1")).ToList();
            Assert.Equal(p1.OrderByDescending(v => v), p1);
            // The best candidate must be the largest P1 that was evaluated.
            Assert.Equal(host.History.Max(p => Value(p, "P1")), p1[0]);
        }

        [Fact]
        public void RelationshipsDropPoints()
        {
            var host = new HostServices();
            IOptimizationMethod method = Optimizer(host, 20, 3);
            method.AddDoubleVariable("P2", 0.0, 10.0, 0.0);
            // The method gets P1 <= P2, and the host gets P1 <= P2 and P1 >= 2.5. Every kept point
            // must then satisfy 2.5 <= P1 <= P2.
            method.AddParameterRelationship("R1", "P1", "P2", LessOrEqual);
            host.AddParameterRelationship("P1", "P2", LessOrEqual);
            host.AddParameterRelationship("P1", "2.5", GreaterOrEqual);

            method.Run();

            List<IOptimizationPoint> points = host.History.Distinct().ToList();
            Assert.Equal(20, points.Count);
            Assert.All(points, p => Assert.InRange(Value(p, "P1"), 2.5, Value(p, "P2")));
            // Twenty points are still kept, and the last must not carry the ID DP19; the test name
            // ties this to points dropped by the relationships.
            Assert.NotEqual("DP19", points.Last().ID);
        }

        [Fact]
        public void StopRequestEndsTheCalculationAfterTheCurrentSet()
        {
            var host = new HostServices();
            IOptimizationMethod method = Optimizer(host, 20, 3);
            int calls = 0;
            // The stop flag is raised during the third evaluation.
            host.Outputs["Y"] = p =>
            {
                if (++calls == 3)
                    host.Stopped = true;
                return Value(p, "P1");
            };

            method.Run();

            // A fourth evaluation still happens after the stop, and two progress reports are made.
            // The run ends only after the set in progress, and it still returns three candidates.
            Assert.Equal(4, calls);
            Assert.Equal(2, host.Progress.Count);
            Assert.Equal(4, host.History.Distinct().Count());
            Assert.Equal(3, Points(method.Candidates).Count);
        }
    }
}

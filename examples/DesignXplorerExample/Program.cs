/*
 * Runs one small optimization or sampling study from the command line, playing the host's part. It
 * builds a HostServices, hands it to the method, declares variables and outputs, applies settings,
 * calls CanRun and only then Run, and prints the resulting points. Output values come from the
 * functions registered in host.Outputs, which HostServices.CalculatePoints applies to every point
 * the method asks to calculate. The exit code is 0 when the study ran, 1 when CanRun refused it
 * and 2 for a wrong argument.
 */
using System;
using System.Globalization;
using System.Linq;
using Melviren.ComponentSystem;
using Melmedex.DesignXplorer.API;
using Melmedex.DesignXplorer.API.Common;
using Melmedex.DesignXplorer.API.Optimization;
using Melmedex.DesignXplorer.API.Sampling;
using Melmedex.DesignXplorer.CSharpOptimizerExample;
using Melmedex.DesignXplorer.CSharpSamplingExample;

namespace Melmedex.DesignXplorer.Example
{
    /// <summary>
    /// Does the host's part for one small study: "optimizer" runs CSharpOptimizer, "sampling"
    /// runs CSharpSampling.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new HostServices();
            // Exactly one argument selects the job; any other count, or an unknown word, falls
            // through to the usage message.
            string job = args.Length == 1 ? args[0] : "";
            if (job == "optimizer")
                return RunOptimizer(host);
            if (job == "sampling")
                return RunSampling(host);
            Console.WriteLine("Usage: DesignXplorerExample optimizer|sampling");
            return 2;
        }

        private static int RunOptimizer(HostServices host)
        {
            IOptimizationMethod method = new CSharpOptimizer();
            method.Services = host;
            method.AddDoubleVariable("P1", 0.0, 10.0, 5.0);
            ((IGridSupport)method).AddGridInterval("P1", 0.5);
            // List variables take their allowed values in a VariantColl built by List; the initial
            // values 1.5 and 1 are members of those lists.
            method.AddDoubleListVariable("P2", List(0.5, 1.5, 2.5), 1.5);
            method.AddIntegerListVariable("P3", List(1, 2, 3), 1);
            method.AddOutput("P4");
            // P4 = P1 * P2 + P3, so P1 = 2.5, P2 = 0.5 and P3 = 1 give 2.25. The casts unbox, so
            // they throw unless the point holds P1 and P2 as boxed double and P3 as boxed int.
            host.Outputs["P4"] = p => (double)p.get_Value("P1") * (double)p.get_Value("P2") + (int)p.get_Value("P3");
            method.AddObjective("P4", enumGoalType.enumGoalType_Minimize, 0.0, 1.0);
            method.AddConstraint("P1", enumConstraintType.enumConstraintType_GreaterThan, 2.0, 0.0, 1.0, false);
            method.put_Setting("MyNumberOfSamples", 20);
            method.put_Setting("MyMaximumNumberOfCandidates", 3);
            method.put_Setting("MySeedValue", 1);
            // Run is reached only when CanRun succeeds; otherwise its message is printed and the
            // method is left unrun.
            if (!method.CanRun(out string message))
            {
                Console.WriteLine(message);
                return 1;
            }
            method.Run();
            IListCpp candidates = method.Candidates;
            // A null Candidates list is treated as an empty one, so nothing is printed.
            for (int i = 0; candidates != null && i < candidates.Count; i++)
                Print((IPoint)candidates[i], "P1", "P2", "P3", "P4");
            Console.WriteLine("MyNumberOfEvaluations = " + method.get_Setting("MyNumberOfEvaluations"));
            return 0;
        }

        private static int RunSampling(HostServices host)
        {
            ISamplingMethod method = new CSharpSampling();
            method.Services = host;
            method.AddDoubleVariable("P1", 0.0, 1.0, 0.5);
            method.AddDoubleVariable("P2", 10.0, 20.0, 15.0);
            // The existing point reaches the method through host.Existing, which
            // HostServices.ExistingPoints wraps in a VariantColl. When the list is empty,
            // ExistingPoints gives null instead.
            IPoint existing = new DXOptimizationPoint { ID = "Existing" };
            existing.put_Value("P1", 0.5);
            existing.put_Value("P2", 15.0);
            host.Existing.Add(existing);
            method.put_Setting("NumberOfSamples", 5);
            method.put_Setting("SeedValue", 1);
            if (!method.CanRun(out string message))
            {
                Console.WriteLine(message);
                return 1;
            }
            method.Run();
            IListCpp samples = method.Samples;
            for (int i = 0; samples != null && i < samples.Count; i++)
                Print((IPoint)samples[i], "P1", "P2");
            // MinDistance is read back as a setting after Run rather than from a property.
            Console.WriteLine("MinDistance = " + Format(method.get_Setting("MinDistance")));
            return 0;
        }

        /// <summary>
        /// Values the host hands a list parameter, in a VariantColl.
        /// </summary>
        private static IListCpp List(params object[] values)
        {
            IListCpp list = new VariantColl();
            foreach (object value in values)
                list.Add(value);
            return list;
        }

        private static void Print(IPoint point, params string[] ids)
        {
            // Prints one line per point: its ID, then "id = value" for each id asked, in the order
            // given.
            Console.WriteLine(point.ID + ": " + string.Join(", ", ids.Select(id => id + " = " + Format(point.get_Value(id)))));
        }

        private static string Format(object value)
        {
            // Invariant culture keeps a decimal point whatever the machine's locale. A null value
            // prints as an empty string.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}

/*
 * Wraps slicer query evaluation so that a diagnostic evaluator can run slicer-specific
 * diagnostics. Evaluate gives the general evaluator the slicer's available-set query for the
 * connection, the caller's function and a callback into RunDiagnostics. RunDiagnostics first
 * removes invalid selections from the slice groups on that connection, then refreshes and
 * diagnoses a clone of the query. None only runs the function.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Slicers
{
    public interface ISlicerDiagnosticQueryEvaluator
    {
        T Evaluate<T>(ICubeConnectionInfo connection, Func<T> func);
    }

    public class SlicerDiagnosticQueryEvaluator : ISlicerDiagnosticQueryEvaluator
    {
        public static readonly ISlicerDiagnosticQueryEvaluator None = new NoDiagnosticEvaluator();

        class NoDiagnosticEvaluator : ISlicerDiagnosticQueryEvaluator
        {
            /// <summary>
            /// Runs the function directly, with no query or diagnostics attached.
            /// </summary>
            public T Evaluate<T>(ICubeConnectionInfo connection, Func<T> func) => func.Invoke();
        }

        private readonly IDiagnosticQueryEvaluator _evaluator;
        private readonly Slicer _slicer;

        public SlicerDiagnosticQueryEvaluator(IDiagnosticQueryEvaluator evaluator, Slicer slicer)
        {
            _evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
            _slicer = slicer ?? throw new ArgumentNullException(nameof(slicer));
        }

        public T Evaluate<T>(ICubeConnectionInfo connection, Func<T> func)
        {
            // The diagnostics lambda is only passed here and runs only if the wrapped evaluator
            // invokes it.
            return _evaluator.Evaluate(Query(connection), connection, func,
                () => RunDiagnostics(_slicer, connection));
        }

        private SlicerQuery Query(ICubeConnectionInfo connection) =>
            _slicer.GetAvailableSetQuery(connection.Key());

        public static void RunDiagnostics(Slicer slicer, ICubeConnectionInfo connection)
        {
            var query = slicer.GetAvailableSetQuery(connection.Key());
            // Selections are removed first, so the diagnosis sees slice groups without invalid
            // selections. Groups bound to other connection keys are left untouched.
            RemoveMissingSelections(slicer, connection, query);
            query.Clone().RefreshDimensionalityAndDiagnose(connection);
        }

        private static void RemoveMissingSelections(Slicer slicer, ICubeConnectionInfo connection, MdxQuery query)
        {
            var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
            slicer.SliceGroups.Where(g => g.ConnectionKey.Equals(connection.Key()))
                .ForEach(g => g.RemoveInvalidSelections(cubeDef, query));
        }
    }
}

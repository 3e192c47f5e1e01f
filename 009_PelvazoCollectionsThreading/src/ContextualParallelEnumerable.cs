/*
 * Extension methods carry an IEvaluationContext through PLINQ queries so that user callbacks run
 * with that context overridden on whichever thread executes them. AsParallelInContext wraps the
 * source in an enumerator that opens an override around each MoveNext and Current. It then makes
 * the source parallel and wraps the result in ParallelQueryWithContext. The ForAll, Select and
 * Where overloads on that wrapper open an override around every delegate call, and Select and
 * Where rewrap their results with the same context so chained operators keep it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Threading;

namespace Pelvazo.Collections.Threading
{
    public static class ContextualParallelEnumerable
    {
        /// <summary>
        /// The source is wrapped before AsParallel so that pulling items from it, which PLINQ may
        /// do from worker threads, also runs under the context.
        /// </summary>
        public static ParallelQueryWithContext<T> AsParallelInContext<T>(this IEnumerable<T> enumerable, IEvaluationContext context)
        {
            return enumerable.InContext(context).AsParallel().InContext(context);
        }

        public static ParallelQueryWithContext<T> AsParallelOrderedInContext<T>(this IEnumerable<T> enumerable, IEvaluationContext context)
        {
            // AsOrdered keeps source order in results, and Select and Where below build on the
            // ordered inner query, so the ordering carries through them.
            return enumerable.InContext(context).AsParallel().AsOrdered().InContext(context);
        }

        public static ParallelQueryWithContext<T> InContext<T>(this ParallelQuery<T> query, IEvaluationContext context)
        {
            return new ParallelQueryWithContext<T>(query, context);
        }

        public static IEnumerable<T> InContext<T>(this IEnumerable<T> enumerable, IEvaluationContext context)
        {
            return new InContextEnumerable<T>(enumerable, context);
        }

        public static void ForAll<T>(this ParallelQueryWithContext<T> query, Action<T> action)
        {
            // The override scope is opened and disposed per element, on the thread processing that
            // element, and is disposed even if action throws.
            query.InnerQuery.ForAll(t =>
            {
                using (query.OverrideContext())
                {
                    action(t);
                }
            });
        }

        public static ParallelQueryWithContext<TOut> Select<TIn, TOut>(this ParallelQueryWithContext<TIn> query, Func<TIn, TOut> selector)
        {
            // Evaluation is lazy: the scope opens only when PLINQ runs the lambda during
            // enumeration, not when Select is called.
            return query.InnerQuery.Select(i =>
            {
                using (query.OverrideContext())
                {
                    return selector(i);
                }
            }).InContext(query.Context);
        }

        public static ParallelQueryWithContext<T> Where<T>(this ParallelQueryWithContext<T> query, Func<T, bool> predicate)
        {
            return query.InnerQuery.Where(i =>
            {
                using (query.OverrideContext())
                {
                    return predicate(i);
                }
            }).InContext(query.Context);
        }

        private class InContextEnumerable<T> : IEnumerable<T>
        {
            private readonly IEnumerable<T> _enumerable;
            private readonly IEvaluationContext _context;

            public InContextEnumerable(IEnumerable<T> enumerable, IEvaluationContext context)
            {
                _enumerable = enumerable;
                _context = context;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return new InContextEnumerator(_enumerable, _context);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            private class InContextEnumerator : IEnumerator<T>
            {
                private readonly IEnumerator<T> _otherEnumerator;
                private readonly IEvaluationContext _context;

                public InContextEnumerator(IEnumerable<T> enumerable, IEvaluationContext context)
                {
                    // The source's GetEnumerator runs here without an override; only MoveNext and
                    // Current are scoped.
                    _otherEnumerator = enumerable.GetEnumerator();
                    _context = context;
                }

                public bool MoveNext()
                {
                    using (_context.OverrideContext())
                    {
                        return _otherEnumerator.MoveNext();
                    }
                }

                public void Reset()
                {
                    _otherEnumerator.Reset();
                }

                public T Current
                {
                    get
                    {
                        using (_context.OverrideContext())
                        {
                            return _otherEnumerator.Current;
                        }
                    }
                }

                object IEnumerator.Current => Current;

                public void Dispose()
                {
                    _otherEnumerator.Dispose();
                }
            }
        }
    }
}

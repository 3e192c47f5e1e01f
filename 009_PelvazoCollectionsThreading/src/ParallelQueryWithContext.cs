/*
 * Pairs a ParallelQuery with the IEvaluationContext its callbacks should run under, giving the
 * ContextualParallelEnumerable extensions both parts. AsSequential and AsParallel return the bare
 * query, so operators applied to their results run without overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Threading;

namespace Pelvazo.Collections.Threading
{
    public class ParallelQueryWithContext<T>
    {
        public ParallelQueryWithContext(ParallelQuery<T> innerQuery, IEvaluationContext context)
        {
            Context = context;
            InnerQuery = innerQuery;
        }

        public IEvaluationContext Context { get; }

        public ParallelQuery<T> InnerQuery { get; }

        public IDisposable OverrideContext()
        {
            return Context.OverrideContext();
        }

        public IEnumerable<T> AsSequential()
        {
            return InnerQuery.AsSequential();
        }

        public ParallelQuery<T> AsParallel()
        {
            return InnerQuery;
        }
    }
}

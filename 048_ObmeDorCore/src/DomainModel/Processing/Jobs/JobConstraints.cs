/*
 * Obtains a set of constraints all-or-nothing for one holder and releases them in reverse order.
 * Duplicates are removed so the same constraint is never obtained twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    internal class JobConstraints
    {
        private readonly IReadOnlyList<IJobConstraint> _constraints;
        private int _constraintsObtained = 0;

        public JobConstraints(IEnumerable<IJobConstraint> constraints)
        {
            _constraints = constraints.Distinct().ToList();
        }

        /// <summary>
        /// Throws if any constraint from an earlier call is still held. An empty set always
        /// succeeds.
        /// </summary>
        public bool TryObtainConstraints()
        {
            if (_constraintsObtained > 0)
            {
                throw new InvalidOperationException();
            }

            foreach (var constraint in _constraints)
            {
                if (constraint.TryObtain())
                {
                    _constraintsObtained++;
                }
                else
                {
                    // For constraints A, B and C, where A and B are obtained but C is refused, B
                    // and then A are released and false is returned.
                    ReleaseConstraints();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Releases only the prefix that was obtained, so calling it when nothing is held does
        /// nothing.
        /// </summary>
        public void ReleaseConstraints()
        {
            _constraints
                .Take(_constraintsObtained)
                .Reverse()
                .ForEach(c => c.Release());
            _constraintsObtained = 0;
        }
    }
}

/*
 * Dispatches a column reference to one of two caller-supplied functions, depending on whether it
 * is local or remote. Callers can then compute a value from either kind without their own type
 * checks.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>Extensions for <see cref="ILocalColumnReference"/>, <see cref="IColumnReference"/> and <see cref="IRemoteColumnReference"/>.</summary>
    public static class ColumnReferenceExtensions
    {
        [Pure]
        public static T Match<T>(this IColumnReference columnReference, [InstantHandle] Func<ILocalColumnReference, T> localColumn, [InstantHandle] Func<IRemoteColumnReference, T> remoteColumn)
        {
            // Local is tested first, so an object implementing both interfaces goes to
            // localColumn. Any reference that is neither kind throws ArgumentOutOfRangeException.
            return columnReference switch
                   {
                       ILocalColumnReference local   => localColumn(local),
                       IRemoteColumnReference remote => remoteColumn(remote),
                       _                             => throw new ArgumentOutOfRangeException(nameof(columnReference))
                   };
        }
    }
}

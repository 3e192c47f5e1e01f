/*
 * Turns a System.Data error about a null written into a column that forbids nulls into a warehouse
 * exception that remembers the column name. Its failure context names both that column and the
 * pipeline.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing
{
    public partial class InsertedNullDataException : WarehouseException
    {
        private readonly string _targetColumn;

        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
        {
            return new WarehouseDataInsertNullFailureContext(_targetColumn, pipeline.Name.Display.DefaultCultureValue);
        }

        /// <summary>
        /// Returns false and leaves the out value null unless Source is exactly System.Data and the
        /// message names a column; e.g. "Column 'Order Id' does not allow DBNull.Value." yields
        /// Order Id.
        /// </summary>
        public static bool TryCreateFromException(InvalidOperationException invalidOperationException, [NotNullWhen(true)] out InsertedNullDataException? insertedNullDataException)
        {
            insertedNullDataException = null;
            if (invalidOperationException.Source != "System.Data")
                return false;

            var columnName = NullColumnDataIssue(invalidOperationException.Message);
            if (columnName.IsNullOrEmpty())
                return false;

            insertedNullDataException = new InsertedNullDataException(columnName, invalidOperationException);
            return true;
        }

        private static string? NullColumnDataIssue(string exceptionMessage)
        {
            // The column group accepts only letters, digits, dots and spaces, so other names fail
            // to match; an empty name does match, but the caller rejects it.
            var match = Regex.Match(exceptionMessage, "^Column '(?<index>[a-zA-Z0-9\\. ]*)'.*DBNull.Value\\.$");
            if (!match.Success)
                return null;
            return match.Groups["index"].Value;
        }
    }
}

using System;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing
{
    // The lost constructor part of InsertedNullDataException (TryCreateFromException calls it with the column and the
    // System.Data error it wraps).
    public partial class InsertedNullDataException
    {
        public InsertedNullDataException(string targetColumn, Exception exception) : base(exception)
        {
            _targetColumn = targetColumn;
        }
    }
}

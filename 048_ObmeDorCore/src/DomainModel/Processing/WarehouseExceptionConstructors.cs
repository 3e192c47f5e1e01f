using System;

namespace ObmeDor.Core.DomainModel.Processing
{
    // The constructors of the warehouse exceptions (lost from their class files): the warehouse
    // exception handling wraps the SQL error, and each exception reads its detail from the message.

    public partial class DuplicateKeyException
    {
        public DuplicateKeyException(Exception exception) : base(FriendlyErrorMessage(exception), exception)
        {
            DuplicateValue = DuplicateKeyExceptionExtension.GetDuplicateValue(exception.Message);
        }
    }

    public partial class NullValueInWarehouseKeyColumnException
    {
        public NullValueInWarehouseKeyColumnException(Exception exception) : base(FriendlyErrorMessage(exception), exception)
        {
            ColumnName = NullValueInNonNullColumnExceptionExtension.GetColumnName(exception.Message);
        }
    }

    public partial class InsertedNullDataException
    {
        public InsertedNullDataException(string targetColumn, InvalidOperationException exception) : base(exception)
        {
            _targetColumn = targetColumn;
        }
    }
}

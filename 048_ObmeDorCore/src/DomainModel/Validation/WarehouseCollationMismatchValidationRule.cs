/*
 * Checks whether a warehouse's collation matches the collation last recorded for the database
 * owner, and reports the result at warning level. Validate opens a command executor from the
 * provider and returns null when the warehouse cannot be owned, reports no collation, or throws a
 * WarehouseException. The collation it reads is kept in a field so that MessageArguments can
 * format it afterwards.
 */
using System;
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;


namespace ObmeDor.Core.DomainModel.Validation
{
    public class WarehouseCollationMismatchValidationRule : IValidationRule
    {
        private IReadOnlyDatabaseOwner databaseOwner;
        private IWarehouseConnectionProvider _warehouseConnectionProvider;
        private ICollationFormatter collationFormatter;
        /// <summary>
        /// Only Validate sets this, and it stays null until a Validate call has reached
        /// GetCollation.
        /// </summary>
        private Collation _warehouseCollation;


        public WarehouseCollationMismatchValidationRule(
            IValidationContext validationContext,
            IReadOnlyDatabaseOwner databaseOwner,
            IWarehouseConnectionProvider warehouseConnectionProvider,
            ICollationFormatter collationFormatter)
        {
            this.databaseOwner = databaseOwner;
            _warehouseConnectionProvider = warehouseConnectionProvider;
            this.collationFormatter = collationFormatter;
            this.ValidationContext = validationContext;
        }
            
        public Enum Code { get { return ValidationCode.WarehouseCollationMismatch; } }
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;


        /// <summary>
        /// The warehouse collation comes first and the owner's last known collation second. If this
        /// is read before Validate has fetched a collation, a null warehouse collation is passed to
        /// the formatter.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            StringFormatArguments
                .Empty.Add(collationFormatter.FormatCollation(_warehouseCollation))
                .Add(collationFormatter.FormatCollation(databaseOwner.LastKnownCollation));


        public bool? Validate()
        {
            // The using block disposes the executor on every return path, including the one
            // through the catch.
            using (var warehouseCommandExecutor = _warehouseConnectionProvider.CreateCommandExecutor())
            {
                try
                {
                    if (warehouseCommandExecutor.GetWarehouseOwnershipStatus(CancellationToken.None) != WarehouseOwnershipStatus.CanOwn)
                        // We need an empty or matching warehouse to do anything sensible.
                        return null;

                    _warehouseCollation = warehouseCommandExecutor.GetCollation(CancellationToken.None);

                    if (_warehouseCollation == null)
                        // We have been unable to determine helpful information about the warehouse.
                        return null;

                    // Gives true when the two collations are equal under == and false when they
                    // differ.
                    return _warehouseCollation == databaseOwner.LastKnownCollation;
                }
                catch (WarehouseException)
                {
                    // It's too late to validate because something else has gone and invalidated the warehouse just after ready for tree to be built up.
                    return null;
                }
            }
        }
    }
}

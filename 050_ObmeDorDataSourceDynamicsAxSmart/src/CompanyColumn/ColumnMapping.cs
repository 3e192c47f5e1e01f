/*
 * Pairs a foreign-key column with its matching primary-key column. The constructor rejects null
 * for either one, and the private setters keep the pair fixed once it is built.
 */
using System;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public class ColumnMapping
    {
        public ColumnMapping(IColumn foreignKey, IColumn primaryKey)
        {
            if (foreignKey == null)
                throw new ArgumentNullException(nameof(foreignKey));
            if (primaryKey == null)
                throw new ArgumentNullException(nameof(primaryKey));
            ForeignKey = foreignKey;
            PrimaryKey = primaryKey;
        }

        public IColumn ForeignKey { get; private set; }
        public IColumn PrimaryKey { get; private set; }
    }
}

/*
 * Maps typed keys and values to state table rows: it builds key constraints and inserts, and reads
 * keys and values back from a row and schema.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core;

public interface IStateRepositoryActions<TKey, TValue>
{
  IConstraint GenerateKeyConstraint(TKey key);
  TKey GetKeyFromRow(Relational.IDataRow row, Relational.IDataTableSchema schema);
  TValue GetValueFromRow(Relational.IDataRow row, Relational.IDataTableSchema schema);
  QInsert GenerateInsert(PelvazoTableId tableId, TKey key, TValue value);
}

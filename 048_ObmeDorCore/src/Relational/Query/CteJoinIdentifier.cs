/*
 * Pairs a join table identifier with an integer CTE index, compared by value.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Query;

public record CteJoinIdentifier(QCteIdentifier JoinTable, int CteIndex);

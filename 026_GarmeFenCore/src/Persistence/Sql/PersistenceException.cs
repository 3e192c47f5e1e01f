/*
 * Exception type that carries only a message and no inner exception.
 */
using System;

namespace GarmeFen.Core.Persistence.Sql;

public class PersistenceException(string message) : Exception(message);

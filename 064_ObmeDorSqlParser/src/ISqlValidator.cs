/*
 * Validates an SQL statement string, returning its findings as Irony log messages.
 */
using System.Collections.Generic;
using Irony.Parsing;
using Irony;

namespace ObmeDor.SqlParser;

public interface ISqlValidator
{
    public IEnumerable<LogMessage> ValidateStatement(string sqlStatement);
}

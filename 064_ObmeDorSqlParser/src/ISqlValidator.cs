using System.Collections.Generic;
using ObmeDor.GrammarParsing.Parsing.Grammar;
using ObmeDor.GrammarParsing.Parsing.Parser;
using ObmeDor.GrammarParsing.Parsing.Scanner;
using ObmeDor.GrammarParsing.Utilities;

namespace ObmeDor.SqlParser;

public interface ISqlValidator
{
    /// <summary>
    /// Takes raw SQL text and returns its findings as log messages.
    /// </summary>
    public IEnumerable<LogMessage> ValidateStatement(string sqlStatement);
}

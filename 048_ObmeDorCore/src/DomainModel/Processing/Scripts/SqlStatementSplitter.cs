using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    /// <summary>
    /// Splits a script into the batches between its GO lines (a line holding only GO, any case);
    /// batches holding only white space are dropped.
    /// </summary>
    [SingleInstance]
    public class SqlStatementSplitter
    {
        private static readonly Regex GoLine = new(@"^\s*GO\s*$", RegexOptions.IgnoreCase);

        public IEnumerable<string> SplitByGoStatements(string script)
        {
            var batch = new StringBuilder();
            foreach (var line in script.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
            {
                if (GoLine.IsMatch(line))
                {
                    if (!string.IsNullOrWhiteSpace(batch.ToString()))
                        yield return batch.ToString();
                    batch.Clear();
                    continue;
                }
                if (batch.Length > 0)
                    batch.Append(Environment.NewLine);
                batch.Append(line);
            }
            if (!string.IsNullOrWhiteSpace(batch.ToString()))
                yield return batch.ToString();
        }
    }
}

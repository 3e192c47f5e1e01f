/*
 * Query argument of one or more SourceValues, with composite flag and format specifier.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class QueryArgument
    {
        public bool IsComposite { get; set; }
        public IEnumerable<SourceValue> Values { get; set; }
        public string FormatSpecifier { get; set; }
    }
}

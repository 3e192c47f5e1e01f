/*
 * Creates column display name generators. The clash-resolving one needs all columns up front, and
 * the suffix-appending one needs no input.
 */
using System.Collections.Generic;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface IFriendlyNameGeneratorFactory
{
    SuffixPhysicalNameOnClashColumnDisplayNameGenerator CreateClashResolvingFriendlyNameGenerator(IEnumerable<SourceSchemaColumn> columns);
    SuffixPhysicalNameToColumnDisplayNameGenerator CreateSuffixAppendingFriendlyNameGenerator();
}

/*
 * Builds the two column display-name generators, each wrapping a FriendlyNameGenerator: one is
 * constructed over the given columns and the other takes no columns.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.Source
{
    [SingleInstance(As = new[] { typeof(IFriendlyNameGeneratorFactory) })]
    public class FriendlyNameGeneratorFactory : IFriendlyNameGeneratorFactory
    {
        public SuffixPhysicalNameOnClashColumnDisplayNameGenerator CreateClashResolvingFriendlyNameGenerator(IEnumerable<SourceSchemaColumn> columns)
        {
            return new SuffixPhysicalNameOnClashColumnDisplayNameGenerator(columns, FriendlyNameGenerator);
        }

        public SuffixPhysicalNameToColumnDisplayNameGenerator CreateSuffixAppendingFriendlyNameGenerator()
        {
            return new SuffixPhysicalNameToColumnDisplayNameGenerator(FriendlyNameGenerator);
        }

        // Each read creates a new FriendlyNameGenerator rather than sharing one; that class has no
        // fields, so every instance behaves alike.
        private static IFriendlyNameGenerator FriendlyNameGenerator => new FriendlyNameGenerator();
    }
}

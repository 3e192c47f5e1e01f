/*
 * Supplies a fixed ten-second interval that the SQL cache repository uses for updating
 * last-accessed times.
 */
using System;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Caching.Persistent
{
    [SingleInstance(As = new[] { typeof(ISqlCacheRepositoryConfiguration) })]
    public class SqlCacheRepositoryConfiguration : ISqlCacheRepositoryConfiguration
    {
        public TimeSpan LastAccessedTimeUpdateInterval => TimeSpan.FromSeconds(10);
    }
}

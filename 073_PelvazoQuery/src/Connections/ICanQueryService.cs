/*
 * Interfaces for testing whether a cube connection can be queried or enforcing it, and a factory
 * that creates the checker.
 */
using System.Diagnostics.CodeAnalysis;
using NotNullAttribute = System.Diagnostics.CodeAnalysis.NotNullAttribute;

using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    public interface ICanQueryService
    {
        /// <summary>
        /// A true result tells nullable analysis that connection was not null.
        /// </summary>
        bool CanQuery([NotNullWhen(true)] ICubeConnectionInfo? connection);
        void EnsureCanQuery([NotNull] ICubeConnectionInfo connection);
    }

    public interface ICanQueryServiceFactory
    {
        ICanQueryService Create();
    }
}

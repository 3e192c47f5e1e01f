/*
 * Exposes a read-only State; the out variance lets IHasStateReference<Derived> stand in for
 * IHasStateReference<Base>.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public interface IHasStateReference<out T>
        where T: IDomainReferenceState
    {
        T State { get; }
    }
}

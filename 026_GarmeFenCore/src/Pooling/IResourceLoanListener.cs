/*
 * Called when a T is loaned and when it is returned; contravariant in T, and marked
 * RegisterAllImplementations.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Pooling
{
    [RegisterAllImplementations]
    public interface IResourceLoanListener<in T>
    {
        void OnLoan(T resource);

        void OnReturn(T resource);
    }
}

/*
 * Keeps one process-wide stack of culture providers, starting from the default provider, so an
 * operation can push its own provider and callers can read whichever provider is current.
 */
using System;
using Pelvazo.Patterns;

namespace GarmeFen.Core.Cultures
{
    public interface ICurrentCulturesContext
    {
        ICultureProvider Cultures(string itemName = null);
        IDisposable OverrideCultureProvider(ICultureProvider newProvider);
    }

    /// <summary>
    /// Allows a shared application to have different cultures associated with 
    /// different operations
    /// </summary>
    class SharedCultureContext : ICurrentCulturesContext
    {
        /// <summary>
        /// Static, so every SharedCultureContext instance shares this single stack and sees the
        /// same current provider.
        /// </summary>
        private static readonly Pelvazo.Patterns.StateStack<ICultureProvider> CultureProvider = new StateStack<ICultureProvider>(DefaultCultureProvider.Instance);
        /// <summary>
        /// itemName is ignored, and every caller gets the stack's current provider.
        /// </summary>
        public ICultureProvider Cultures(string itemName = null)
        {
            return CultureProvider.Current;
        }

        public IDisposable OverrideCultureProvider(ICultureProvider newProvider)
        {
            return CultureProvider.Override(newProvider);
        }
    }
}

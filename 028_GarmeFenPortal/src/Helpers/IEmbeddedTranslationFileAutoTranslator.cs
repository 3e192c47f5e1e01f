using System.Threading;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Interface for automatically translating embedded translation files.
    /// </summary>
    public interface IEmbeddedTranslationFileAutoTranslator
    {
        /// <summary>
        /// Looks for any missing translations and tries to fill them automatically.
        /// </summary>
        void AutoTranslate(CancellationToken cancellationToken);
    }
}

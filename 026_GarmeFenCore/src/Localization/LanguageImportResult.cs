/*
 * Outcome of an import: either an error message or the imported Language. HasError depends only on
 * the message being non-empty, so an empty message counts as success with a null Language.
 */
using Pelvazo.Text;

namespace GarmeFen.Core.Localization
{
    public class LanguageImportResult
    {
        #region properties

        public string ErrorMessage { get; }

        public Language Language { get; private set; }

        public bool HasError => ErrorMessage.IsNotEmpty();

        #endregion

        #region Constructor

        public LanguageImportResult (string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public LanguageImportResult (Language language)
        {
            Language = language;
        }

        #endregion
    }
}

/*
 * Defines localized exceptions for three translation-service failures: an exhausted quota, a
 * missing subscription key and a failed token request. Each one passes a fixed English message to
 * the LocalizedException base, followed by the same localized resource text twice. The token
 * variant also forwards the exception it was given.
 */
using System;
using GarmeFen.Portal.Client.ResourceTranslation;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Controllers
{
    public class TranslationServiceQuotaExceededException : LocalizedException
    {
        public TranslationServiceQuotaExceededException()
            : base("Microsoft Translator API quota exceeded",
                   ResourceTranslationText.Error_TranslationServiceQuotaExceeded,
                   ResourceTranslationText.Error_TranslationServiceQuotaExceeded)
        {
        }
    }

    public class TranslationServiceKeyNotSetException : LocalizedException
    {
        public TranslationServiceKeyNotSetException()
            : base("Microsoft Translator API key not configured",
                   ResourceTranslationText.Error_TranslationServiceKeyNotSet,
                   ResourceTranslationText.Error_TranslationServiceKeyNotSet)
        {
        }
    }

    /// <summary>
    /// TranslationController throws this when fetching a token fails with anything other than a
    /// LocalizedException, and wraps that original exception.
    /// </summary>
    public class TranslationServiceTokenException : LocalizedException
    {
        public TranslationServiceTokenException(Exception exception)
            : base("Error obtaining Microsoft Translator API token",
                   ResourceTranslationText.Error_TranslationServiceToken,
                   ResourceTranslationText.Error_TranslationServiceToken,
                   exception)
        {
        }
    }
}

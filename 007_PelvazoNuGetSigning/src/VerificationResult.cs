/*
 * Provides shared singleton results for each verification outcome, plus two Match helpers. Each
 * helper turns a result into a value by calling the function for its case, so callers handle every
 * case without type checks.
 */
using System;

namespace Pelvazo.NuGet.Signing
{
    public static class VerificationResult
    {
        /// <summary>
        /// Equality goes by type, so freshly built results compare equal to these singletons under
        /// Equals.
        /// </summary>
        public static readonly IVerificationResult Ok = new SuccessResult();
        public static readonly IVerificationResult EntryModified = new ErrorResult(new EntryModified());
        public static readonly IVerificationResult NoSignatureFile = new ErrorResult(new NoSignatureFile());
        public static readonly IVerificationResult SignatureInvalid = new ErrorResult(new SignatureInvalid());
        public static readonly IVerificationResult UnexpectedEntry = new ErrorResult(new UnexpectedEntry());

        /// <summary>
        /// Any IVerificationResult other than SuccessResult or ErrorResult throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static T Match<T>(this IVerificationResult result, Func<T> ok, Func<IVerificationFailed, T> error)
            => result switch
            {
                SuccessResult _ => ok(),
                ErrorResult errorResult => error(errorResult.VerificationFailed),
                _ => throw new ArgumentOutOfRangeException(nameof(result))
            };

        /// <summary>
        /// Dispatches on the concrete failure type. An IVerificationFailed implementation outside
        /// these four throws ArgumentOutOfRangeException.
        /// </summary>
        public static T Match<T>(
            this IVerificationFailed result,
            Func<EntryModified, T> entryModified,
            Func<NoSignatureFile, T> noSignatureFile,
            Func<SignatureInvalid, T> signatureInvalid,
            Func<UnexpectedEntry, T> unexpectedEntry
        ) => result switch
        {
            EntryModified e => entryModified(e),
            NoSignatureFile e => noSignatureFile(e),
            SignatureInvalid e => signatureInvalid(e),
            UnexpectedEntry e => unexpectedEntry(e),
            _ => throw new ArgumentOutOfRangeException(nameof(result))
        };
    }
}

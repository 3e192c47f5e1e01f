namespace Pelvazo.NuGet.Signing
{
    /// <summary>
    /// The outcome of verifying a package: <see cref="SuccessResult"/> or an <see cref="ErrorResult"/> holding the
    /// failure; read it with <see cref="VerificationResult.Match{T}(IVerificationResult, System.Func{T}, System.Func{IVerificationFailed, T})"/>.
    /// </summary>
    public interface IVerificationResult
    {
    }

    /// <summary>
    /// Why a package failed verification: <see cref="EntryModified"/>, <see cref="NoSignatureFile"/>,
    /// <see cref="SignatureInvalid"/> or <see cref="UnexpectedEntry"/>.
    /// </summary>
    public interface IVerificationFailed
    {
    }
}

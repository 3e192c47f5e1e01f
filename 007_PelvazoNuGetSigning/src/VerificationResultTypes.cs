/*
 * Defines the success result, the error wrapper and the four failure kinds that
 * VerificationResult.Match handles. The success type and each failure type carry no data, so
 * equality goes by type alone and the hash code is a fixed constant. Two ErrorResult instances are
 * equal when their wrapped failures are equal.
 */
using System;

namespace Pelvazo.NuGet.Signing
{
    public sealed class SuccessResult : IVerificationResult, IEquatable<SuccessResult>
    {
        /// <summary>
        /// Any two SuccessResult instances are equal, so a new one matches VerificationResult.Ok;
        /// that is why the hash code below is a constant.
        /// </summary>
        public bool Equals(SuccessResult other) => true;
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is SuccessResult other && Equals(other);
        public override int GetHashCode() => -1387946798;
    }

    public sealed class ErrorResult : IVerificationResult, IEquatable<ErrorResult>
    {
        /// <summary>
        /// The wrapped failure is stored as given. Null is not rejected, and GetHashCode maps a
        /// null failure to 0.
        /// </summary>
        public ErrorResult(IVerificationFailed verificationFailed) => VerificationFailed = verificationFailed;

        public IVerificationFailed VerificationFailed { get; }
        public bool Equals(ErrorResult other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static object.Equals handles a null on either side before it calls the failure's
            // own Equals.
            return Equals(VerificationFailed, other.VerificationFailed);
        }
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is ErrorResult other && Equals(other);
        public override int GetHashCode() => VerificationFailed != null ? VerificationFailed.GetHashCode() : 0;
    }

    /// <summary>
    /// Reported when the archive has no signatures entry.
    /// </summary>
    public sealed class NoSignatureFile : IVerificationFailed, IEquatable<NoSignatureFile>
    {
        public bool Equals(NoSignatureFile other) => true;
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is NoSignatureFile other && Equals(other);
        public override int GetHashCode() => 972245747;
    }

    /// <summary>
    /// Reported when the signatures file cannot be parsed or its signature does not verify.
    /// </summary>
    public sealed class SignatureInvalid : IVerificationFailed, IEquatable<SignatureInvalid>
    {
        public bool Equals(SignatureInvalid other) => true;
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is SignatureInvalid other && Equals(other);
        public override int GetHashCode() => 1172225579;
    }

    /// <summary>
    /// Reported when the number of archive entries, not counting the signatures file, differs from
    /// the length of the signed entry list.
    /// </summary>
    public sealed class UnexpectedEntry : IVerificationFailed, IEquatable<UnexpectedEntry>
    {
        public bool Equals(UnexpectedEntry other) => true;
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is UnexpectedEntry other && Equals(other);
        public override int GetHashCode() => 1447047299;
    }

    /// <summary>
    /// Reported when an archive entry is missing from the signed list or its hash differs.
    /// </summary>
    public sealed class EntryModified : IVerificationFailed, IEquatable<EntryModified>
    {
        public bool Equals(EntryModified other) => true;
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is EntryModified other && Equals(other);
        public override int GetHashCode() => -1843195848;
    }
}

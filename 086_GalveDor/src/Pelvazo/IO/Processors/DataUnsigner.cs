/*
 * Reverses DataSigner: it splits off the trailing DigitalSignature.SignatureLength bytes as the
 * signature, checks them against the rest with the embedded public key, and returns only the data
 * part.
 */
#region Using Declarations

using System;
using Pelvazo.IO.Security;

#endregion

namespace Pelvazo.IO.Processors
{
  public class DataUnsigner
    : IProcessor
  {

    #region Public Methods

    public byte[] Do(byte[] inputData)
    {
      if (inputData == null)
        throw new ArgumentNullException("inputData");

      var inputDataOriginal = new byte[inputData.Length - DigitalSignature.SignatureLength];
      var signature = new byte[DigitalSignature.SignatureLength];

      Array.Copy(inputData,
                 inputDataOriginal,
                 inputDataOriginal.Length);
      Array.Copy(inputData,
                 inputData.Length - DigitalSignature.SignatureLength,
                 signature,
                 0,
                 DigitalSignature.SignatureLength);
      // A failed check throws BadImageFormatException instead of returning, so this method never
      // returns bytes that did not verify.
      if (! DigitalSignature.SignatureMatchesData(inputDataOriginal,
                                                  signature))
      {
        throw new BadImageFormatException("Resource data has an invalid signature.");
      }
      return inputDataOriginal;
    }

    #endregion
  }
}

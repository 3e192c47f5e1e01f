/*
 * Appends an RSA signature to a byte array. The signature is computed over the whole input with
 * the private key from the injected provider, and the result is the input followed directly by the
 * signature bytes.
 */
#region Using Declarations

using System;
using Pelvazo.IO.Security;
using GalveDor.Core.Processors;

#endregion

namespace Pelvazo.IO.Processors
{
  public class DataSigner
    : IProcessor
  {

    #region Fields

    private readonly IXmlPrivateKeyProvider _xmlPrivateKeyProvider;

    #endregion

    #region Constructors

    public DataSigner(IXmlPrivateKeyProvider xmlPrivateKeyProvider)
    {
		  _xmlPrivateKeyProvider = xmlPrivateKeyProvider;
    }

    #endregion

    #region Public Methods

    public byte[] Do(byte[] inputData)
    {
      if (inputData == null)
        throw new ArgumentNullException("inputData");

      var signature = DigitalSignature.GetSignatureForData(inputData,
                                                           _xmlPrivateKeyProvider.GetXmlPrivateKey());
      // The output length is the input length plus the signature length; for example, 100 data
      // bytes and a 128-byte signature give 228 bytes.
      var newData = new byte[inputData.Length + signature.Length];
      Array.Copy(inputData,
                 newData,
                 inputData.Length);
      Array.Copy(signature,
                 0,
                 newData,
                 inputData.Length,
                 signature.Length);
      return newData;
    }

    #endregion
  }
}

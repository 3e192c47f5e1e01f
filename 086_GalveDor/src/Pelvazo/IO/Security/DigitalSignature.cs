/*
 * Signs and verifies byte arrays with RSA over a SHA-1 hash. Signing imports a caller-supplied
 * private key given as XML-serialized RSAParameters. Verification always uses the public key held
 * in the constant, so only data signed with the matching private key passes. Both paths parse
 * their key XML through GetKey.
 */
#region Using Declarations

using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace Pelvazo.IO.Security
{
  public static class DigitalSignature
  {

    #region Constants

    private const int _lSignatureLength = 128;
    private const
      string _xmlPublicKey = @"<?xml version=""1.0"" encoding=""utf-8""?>" +
                             @"<RSAParameters xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""><Exponent>AQAB</Exponent><Modulus>zU59ZYnagix+70OHMNRjw378ylxQpYccld4uel+649kQMpyYBNo72f6OQc+86qpSNLaW4iM29qXWpS7BMXjGHSvvuPTxZ/fQjgcuqMjTUJ90QEJ/chSAnvVbx/VhSlKRJL3GqrAB8NTunMqxNKcXNi1Zd0HMnd1Ke7BdTphJtQ0=</Modulus></RSAParameters>";

    #endregion

    #region Properties

    private static string XmlPublicKey
    {
      get { return _xmlPublicKey; }
    }

      /// <summary>
      /// This is the fixed length of the signature block that DataUnsigner strips from the end of
      /// signed data, so it must equal the size of the signatures that the signing key produces.
      /// </summary>
      public static int SignatureLength
    {
      get { return _lSignatureLength; }
    }

    #endregion

    #region Public Methods

    public static byte[] GetSignatureForData(byte[] inputData,
                                             string xmlPrivateKey)
    {
      using (var rsaProvider = new RSACryptoServiceProvider(new CspParameters { Flags = CspProviderFlags.UseMachineKeyStore }))
      {
        // The key XML is turned into bytes with Encoding.Default and read back by XmlSerializer to
        // get the RSAParameters to import.
        using (var stream = new MemoryStream(Encoding.Default.GetBytes(xmlPrivateKey)))
          rsaProvider.ImportParameters(GetKey(stream));
        using (var sha1Provider = new SHA1CryptoServiceProvider())
        {
          return rsaProvider.SignData(inputData,
                                      sha1Provider);
        }
      }
    }

    public static bool SignatureMatchesData(byte[] originalData,
                                            byte[] signature)
    {
      using (var rsaProvider = new RSACryptoServiceProvider())
      {
        using (var stream = new MemoryStream(Encoding.Default.GetBytes(XmlPublicKey)))
        {
          rsaProvider.ImportParameters(GetKey(stream));
          using (var sha1Provider = new SHA1CryptoServiceProvider())
          {
            // DataUnsigner turns a false result from this check into an exception.
            return rsaProvider.VerifyData(originalData,
                                          sha1Provider,
                                          signature);
          }
        }
      }
    }

    #endregion

    #region Private Methods

    private static RSAParameters GetKey(Stream stream)
    {
      var serializer = new XmlSerializer(typeof(RSAParameters));
      // DTD processing is prohibited and no resolver is set, so key XML is read without document
      // type definitions or external resources.
      var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
      using (var reader = XmlReader.Create(stream, settings))
        return (RSAParameters)serializer.Deserialize(reader);
    }

    #endregion
  }
}

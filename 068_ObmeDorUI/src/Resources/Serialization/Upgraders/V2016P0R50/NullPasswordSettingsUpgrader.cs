/*
 * Replaces password-like entries whose ciphertext stands for null with a fixed encrypted string.
 * Upgrade scans the "$values" array of an object whose type CanUpgrade accepts. It takes the first
 * entry keyed Password, RefreshToken or UserKey. Then it asks HasNullValue, which decrypts through
 * the nested LegacyEncryptedString, whether that value means null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R50
{
  /// <summary>
  /// We've encountered an ongoing issue where passwords become encrypted as null. This has been fixed in v2016.48
  /// and this class fix loop through any settings and fix the encryption of null passwords.
  /// </summary>
  public class NullPasswordSettingsUpgrader : IJObjectUpgrader
  {
    /// <summary>
    /// Keys treated as passwords; only the first entry in the array matching any of them is
    /// examined.
    /// </summary>
    private readonly string[] _passwordFields = new[] { "Password", "RefreshToken", "UserKey" };

    private class LegacyEncryptedString
    {
      #region Fields

      /// <summary>
      /// Key text passed to both Encrypt and Decrypt; stored values decrypt correctly only with the
      /// same text used when they were written.
      /// </summary>
      private const string Password = "<legacy-encryption-password>";

      #endregion Fields

      #region Constructors

      public LegacyEncryptedString() : this(null)
      {
      }

      public LegacyEncryptedString(string value)
      {
        Value = value;
      }

      #endregion Constructors

      #region Methods

      public override string ToString()
      {
        return Value;
      }

      #endregion Methods

      #region Properties

      public string Value
      {
        get
        {
          // The setter stores null as empty plaintext and any other value with a "_" prefix. An
          // empty decryption therefore means null, and Substring(1) strips the prefix: "_abc"
          // gives "abc" and "_" gives "", which keeps null and empty apart.
          var decryptedValue = Pelvazo.Cryptography.RijndaelEncryptDecrypt.Decrypt(EncryptedValue, Password);
          if (!decryptedValue.Any())
          {
            return null;
          }

          return decryptedValue.Substring(1);
        }
        set
        {
          // Re-encrypts only when nothing is stored yet or the new value differs from the
          // decrypted current one.
          if (EncryptedValue == null || value != Value)
          {
            EncryptedValue = Pelvazo.Cryptography.RijndaelEncryptDecrypt.Encrypt((value == null ? "" : "_" + value), Password);
          }
        }
      }

      public string EncryptedValue { get; set; }

      #endregion Properties
    }

    public Version FromVersion => LegacyModellerVersion.V2016P0R49;

    public Version ToVersion => LegacyModellerVersion.V2016P0R50;

    public void Upgrade(
      JsonObject json,
      IUpgradeMessageLogger logger)
    {
      var newEncryptedPassword = json.ValueAs<JsonArray>("$values")
        .Values<JsonObject>()
        .FirstOrDefault(v => _passwordFields.Contains(v.ValueAs<string>("Key")));
      
      if (newEncryptedPassword is not null && HasNullValue(newEncryptedPassword.ValueAs<string>("Value")))
      {
        newEncryptedPassword["Value"] = "q0ELtzt6kEENIqdlQncVTC51xEPHekTs";
      }
    }

    /// <summary>
    /// Missing or empty serialized text counts as null without decrypting; otherwise a null Value
    /// means the decrypted plaintext was empty.
    /// </summary>
    private static bool HasNullValue(string serializedPasswordValue)
    {
      if (serializedPasswordValue.IsNullOrEmpty())
      {
        return true;
      }

      return new LegacyEncryptedString { EncryptedValue = serializedPasswordValue }.Value == null;
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
      return (qualifiedClassName == "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib" ||
              qualifiedClassName == "System.Collections.Generic.List`1[[System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib],[System.Object, mscorlib]], mscorlib]], mscorlib");
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
      throw new NotImplementedException();
    }
  }
}

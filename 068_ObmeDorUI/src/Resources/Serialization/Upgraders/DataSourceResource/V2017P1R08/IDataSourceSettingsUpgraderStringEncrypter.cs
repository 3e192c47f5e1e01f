/*
 * Encrypts and decrypts strings for this data source settings upgrade.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    public interface IDataSourceSettingsUpgraderStringEncrypter
    {
        string Encrypt(string plainText);
        string Decrypt(string cipherText);
    }
}

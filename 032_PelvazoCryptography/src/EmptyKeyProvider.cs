/*
 * Key provider whose PasswordKey getter always throws, so anything that needs the key fails until
 * a different provider is used.
 */
namespace Pelvazo.Cryptography
{
    public class EmptyKeyProvider : IKeyProvider
    {
        public string PasswordKey
        {
            get
            {
                throw new System.NullReferenceException("Please ensure the Key Provider has been set before use");
            }
        }
    }
}

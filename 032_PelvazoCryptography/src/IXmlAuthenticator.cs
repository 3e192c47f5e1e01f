/*
 * Contract for stamping an XDocument with a signature and checking that signature later.
 */
using System.Xml.Linq;

namespace Pelvazo.Cryptography
{
    public interface IXmlAuthenticator
    {
        void Sign(XDocument document);

        bool HasValidSignature(XDocument document);
    }
}

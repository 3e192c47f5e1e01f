/*
 * Signs XML documents and checks their signatures through one shared authenticator built from the
 * injected key provider.
 */
namespace GarmeFen.Portal.Modules
{
    using System.Xml.Linq;
    using Autofac.AttributeExtensions;
    using Pelvazo.Cryptography;

    [SingleInstance(As = [typeof(IXmlAuthenticator)])]
    public class XmlAuthenticatorWrapper : IXmlAuthenticator
    {
        private readonly XmlAuthenticator _authenticator;

        public XmlAuthenticatorWrapper(IKeyProvider keyProvider)
        {
            this._authenticator = new XmlAuthenticator(keyProvider);
        }

        /// <summary>
        /// Sign returns nothing, so whatever it produces goes into the document passed in.
        /// </summary>
        public void Sign(XDocument document) => this._authenticator.Sign(document);
        
        /// <summary>
        /// Returns only true or false; rejecting an invalid document is left to the caller.
        /// </summary>
        public bool HasValidSignature(XDocument document) => this._authenticator.HasValidSignature(document);
    }
}

using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Pelvazo.Cryptography
{
    public static class XDocumentSerializationExtensions
    {
        /// <summary>
        /// The document as the bytes an XmlWriter with these settings writes (UTF-8 by default).
        /// </summary>
        public static byte[] SerializeToBytes(this XDocument document, XmlWriterSettings settings)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, settings))
                    document.Save(writer);
                return stream.ToArray();
            }
        }
    }
}

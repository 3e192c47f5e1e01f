/*
 * Encodes a cube identifier by delegating entirely to the SHA512HashShort string extension.
 */
using Pelvazo.Text;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.Analytics.CubeModel
{
    [SingleInstance(As = new[] { typeof(ICubeIdEncoder) })]
    public class CubeIdEncoder : ICubeIdEncoder
    {
        public string EncodeIdentifier(string identifier)
            => identifier.SHA512HashShort();
    }
}

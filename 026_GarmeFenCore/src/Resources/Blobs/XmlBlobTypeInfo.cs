/*
 * Type info that gives the XML blob type its localized name.
 */
namespace GarmeFen.Core.Resources.Blobs
{
    public class XmlBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => CoreResourceText.TypeName_XmlBlob;
    }
}

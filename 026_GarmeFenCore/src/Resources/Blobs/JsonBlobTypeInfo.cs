/*
 * Type info that gives the JSON blob type its localized name.
 */
namespace GarmeFen.Core.Resources.Blobs
{
    public class JsonBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => CoreResourceText.TypeName_JsonBlob;
    }
}

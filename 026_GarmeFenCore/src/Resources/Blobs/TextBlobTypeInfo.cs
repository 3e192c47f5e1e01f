/*
 * Type info that gives the text blob type its localized name.
 */
namespace GarmeFen.Core.Resources.Blobs
{
    public class TextBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => CoreResourceText.TypeName_TextBlob;
    }
}

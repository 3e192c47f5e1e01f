/*
 * Type info that gives the CSV blob type its localized name.
 */
namespace GarmeFen.Core.Resources.Blobs
{
    public class CsvBlobTypeInfo : BaseBlobTypeInfo
    {
        public override string LocalizedName => CoreResourceText.TypeName_CsvBlob;
    }
}

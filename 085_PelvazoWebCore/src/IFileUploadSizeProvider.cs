/*
 * Contract for reporting the largest allowed upload size in bytes.
 */
namespace Pelvazo.Web.Core
{
    public interface IFileUploadSizeProvider
    {
        int MaximumBytes();
    }
}

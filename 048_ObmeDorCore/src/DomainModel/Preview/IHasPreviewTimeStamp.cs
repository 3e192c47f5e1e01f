
/*
 * Declares a source of the PreviewTimeStamp, which it returns on demand through Get.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IHasPreviewTimeStamp
    {
        PreviewTimeStamp Get();
    }
}

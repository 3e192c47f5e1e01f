/*
 * Declares a source of the ProcessTimeStamp, which it returns on demand through Get.
 */
namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IHasProcessTimestamp
    {
        ProcessTimeStamp Get();
    }
}

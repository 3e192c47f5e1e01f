/*
 * Answers two license questions, basic plan and free trial; both can be false.
 */
namespace ObmeDor.UI.Security
{
    public interface ILicenseTypeProvider
    {
        bool IsBasicPlan();
        bool IsFreeTrial();
    }
}

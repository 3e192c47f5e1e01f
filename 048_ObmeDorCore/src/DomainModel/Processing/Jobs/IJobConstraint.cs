/*
 * Declares a constraint that is tried for with TryObtain and given back with Release.
 */
namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public interface IJobConstraint
    {
        bool TryObtain();
        void Release();
    }
}

/*
 * Returns user-model annotation info for a cube connection.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Amo;

namespace Pelvazo.Olap
{
    public interface IUserModelAnnotationInfoProvider
    {
        IUserModelAnnotationInfo GetModelInfo(ICubeConnectionInfo connectionInfo);
    }
}

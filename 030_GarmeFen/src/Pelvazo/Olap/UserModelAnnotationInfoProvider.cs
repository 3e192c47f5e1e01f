using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Olap.Annotations;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using Pelvazo.Text;
using NoSecurityModelAnnotationInfo = GarmeFen.Resources.Olap.Annotations.NoSecurityModelAnnotationInfo;
using SingleRoleModelAnnotationInfo = GarmeFen.Resources.Olap.Annotations.SingleRoleModelAnnotationInfo;

namespace Pelvazo.Olap
{
    public class UserModelAnnotationInfoProvider : IUserModelAnnotationInfoProvider
    {
        private readonly ICubeDefinitionFactory _cubeDefinitionFactory;
        private readonly IAmoDataManagerFactory _amoDataManagerFactory;
        private readonly IEffectiveQueryUserProvider _effectiveQueryUserProvider;

        public UserModelAnnotationInfoProvider(
            ICubeDefinitionFactory cubeDefinitionFactory,
            IAmoDataManagerFactory amoDataManagerFactory,
            IEffectiveQueryUserProvider effectiveQueryUserProvider)
        {
            _cubeDefinitionFactory = cubeDefinitionFactory;
            _amoDataManagerFactory = amoDataManagerFactory;
            _effectiveQueryUserProvider = effectiveQueryUserProvider;
        }

        /// <summary>
        /// Fetches the model annotation information of the cube and determines
        /// what type of member and set information applies: a role override,
        /// no security, or the annotations of the effective query user.
        /// </summary>
        /// <returns>IUserModelAnnotationInfo which identifies the type of member and set information applicable to the given cube and role.</returns>
        public IUserModelAnnotationInfo GetModelInfo(ICubeConnectionInfo connectionInfo)
        {
            try
            {
                var cube = _cubeDefinitionFactory.GetCubeDef(connectionInfo);
                var modelInfo = _amoDataManagerFactory.Create(connectionInfo).FetchModelAnnotationInfo();

                // The checks run in a fixed order: a role override wins over everything, then
                // disabled security or support querying, and only then the effective user's
                // annotations.
                if (connectionInfo.RoleOverride.IsNotEmpty())
                    return new SingleRoleModelAnnotationInfo(cube.Caption, connectionInfo.RoleOverride, modelInfo);

                // Support querying bypasses annotation security entirely, just as a connection
                // that does not run as the current user does.
                if (connectionInfo.DisableAnnotationSecurity || _effectiveQueryUserProvider.QueryAsSupport())
                    return new NoSecurityModelAnnotationInfo(cube.Caption, modelInfo);

                var queryUser = _effectiveQueryUserProvider.QueryUser(connectionInfo.ServerConnectionInfo);

                return new UserModelAnnotationInfo(cube.Caption, modelInfo, queryUser.UserName);
            }
            catch (FetchModelAnnotationsFailedException)
            {
                return UserModelAnnotationInfo.Null;
            }
        }
    }
}

/*
 * Gives one query user's view of the model's annotations. Access checks and the module list are
 * recomputed from the user's roles on every call. When the model has no annotations, everything is
 * accessible. The nested null object also allows everything but lists no modules.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Olap.Amo
{
    public class UserModelAnnotationInfo : IUserModelAnnotationInfo
    {
        private readonly IWholeModelAnnotationInfo _modelInfo;
        private readonly string _queryUser;
        private readonly string _defaultModuleName;
        /// <summary>
        /// A lazily created shared null object, returned by Null.
        /// </summary>
        private static IUserModelAnnotationInfo _null;

        public UserModelAnnotationInfo(string defaultModuleName, IWholeModelAnnotationInfo modelInfo, string queryUser)
        {
            _defaultModuleName = defaultModuleName;
            _modelInfo = modelInfo;
            _queryUser = queryUser;
        }

        public bool CanAccessDimension(string dimensionName)
        {
            // Without annotations, access is open. With annotations, a user who is in no role gets
            // false.
            return !HasAnnotations || UserRoles.Any(r => r.CanAccessDimension(dimensionName));
        }

        public bool CanAccessMeasureGroup(string measureGroupName)
        {
            return !HasAnnotations || UserRoles.Any(r => r.CanAccessMeasureGroup(measureGroupName));
        }

        public bool HasAnnotations => _modelInfo.HasAnnotations;

        /// <summary>
        /// A module shared by several roles appears once, because Distinct sees the same instances.
        /// The default module always comes first, even when the user has no roles.
        /// </summary>
        public IEnumerable<IUserModuleAnnotationInfo> Modules => UserRoles.SelectMany(r => r.Modules)
                                                                          .Distinct()
                                                                          .Select(CreateUserModule)
                                                                          .Prepend(DefaultModule);

        private IEnumerable<IRoleAnnotationInfo> UserRoles => _modelInfo.UserRoles(_queryUser);

        /// <summary>
        /// A new default module wrapping this user model is created on each access, so its checks
        /// follow the user's current roles.
        /// </summary>
        private IUserModuleAnnotationInfo DefaultModule => new DefaultModuleAnnotationInfo(_defaultModuleName, this);

        private IUserModuleAnnotationInfo CreateUserModule(IModuleAnnotationInfo module)
        {
            return new UserModuleAnnotationInfo(module, this);
        }

        public static IUserModelAnnotationInfo Null => _null ?? (_null = new NullUserModelAnnotationInfo());

        private sealed class NullUserModelAnnotationInfo : IUserModelAnnotationInfo
        {
            public bool HasAnnotations => false;

            public bool CanAccessDimension(string dimensionName)
            {
                return true;
            }

            public bool CanAccessMeasureGroup(string measureGroupName)
            {
                return true;
            }

            public IEnumerable<IUserModuleAnnotationInfo> Modules
            {
                // Unlike the real class, the null object does not add a default module.
                get { yield break; }
            }
        }
    }
}

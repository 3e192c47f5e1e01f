using System;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Amo;
using Pelvazo.Patterns;

namespace Pelvazo.Olap
{
    /// <summary>
    /// Holds a static user model annotation info provider that can be overridden.
    /// This enables overriding what model annotation information is returned.
    /// </summary>
    public static class StaticUserModelAnnotationInfoProvider
    {
        /// <summary>
        /// Overrides stack: disposing the handle from Override restores the previous provider, and
        /// the bottom of the stack is the null provider.
        /// </summary>
        private static readonly StateStack<IUserModelAnnotationInfoProvider> Provider = new StateStack<IUserModelAnnotationInfoProvider>(Null);

        private static NullUserModelAnnotationInfoProvider _null;
        /// <summary>
        /// Created lazily on first use, so the static field initialiser can hand it to the stack.
        /// </summary>
        private static IUserModelAnnotationInfoProvider Null => _null ?? (_null = new NullUserModelAnnotationInfoProvider());

        public static IUserModelAnnotationInfoProvider Current => Provider.Current;

        public static IDisposable Override(IUserModelAnnotationInfoProvider instance) => Provider.Override(instance);

        private class NullUserModelAnnotationInfoProvider : IUserModelAnnotationInfoProvider
        {
            public IUserModelAnnotationInfo GetModelInfo(ICubeConnectionInfo connectionInfo)
            {
                return UserModelAnnotationInfo.Null;
            }
        }
    }
}

/*
 * Holds all roles of an annotated model plus its optional time zone, and picks out the roles a
 * given user belongs to. The nested null object stands for a model without annotations.
 */
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using Pelvazo.Collections;

namespace Pelvazo.Olap.Amo
{
    public class WholeModelAnnotationInfo : IWholeModelAnnotationInfo
    {
        private readonly IEnumerable<IRoleAnnotationInfo> _roles;
        private static IWholeModelAnnotationInfo _null;

        public WholeModelAnnotationInfo(IEnumerable<IRoleAnnotationInfo> roles, Maybe<DateTimeZone> timeZone)
        {
            _roles = roles;
            TimeZone = timeZone;
        }
        
        public IEnumerable<IRoleAnnotationInfo> AllRoles => _roles;
        /// <summary>
        /// A real instance always reports annotations; only the null object reports false.
        /// </summary>
        public bool HasAnnotations => true;

        /// <summary>
        /// The filter is lazy, so each enumeration runs HasUser again on every role.
        /// </summary>
        public IEnumerable<IRoleAnnotationInfo> UserRoles(string queryUser) => _roles.Where(role => role.HasUser(queryUser));
        
        public Maybe<DateTimeZone> TimeZone { get; }

        public static IWholeModelAnnotationInfo Null => _null ?? (_null = new NullModelAnnotationInfo());

        private sealed class NullModelAnnotationInfo : IWholeModelAnnotationInfo
        {
            public bool HasAnnotations => false;

            public IEnumerable<IRoleAnnotationInfo> AllRoles
            {
                get { yield break; }
            }

            public IEnumerable<IRoleAnnotationInfo> UserRoles(string queryUser)
            {
                yield break;
            }

            /// <summary>
            /// Never assigned, so it keeps the type's default value.
            /// </summary>
            public Maybe<DateTimeZone> TimeZone { get; }
        }
    }
}

/*
 * Dispatches on the runtime type of an IMemberUserResolutionResult, which is either a successful
 * or an unresolved member-user resolution. Match passes the matching result to one of two
 * functions and returns its value, and Switch runs one of two actions instead. CanResolve and
 * Resolve are built on Match, so they use the same type tests and fail the same way.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.Core.Security
{
    public static class MemberUserResolutionResultExtensions
    {
        public static T Match<T>(this IMemberUserResolutionResult userResult,
            [InstantHandle] Func<SuccessfulMemberUserResolutionResult, T> successfulMemberResult,
            [InstantHandle] Func<UnresolvedMemberUserResolutionResult, T> unresolvedMemberResult)
        {
            // Type patterns are tried in order. A null result matches neither case and falls to
            // default, as does any other implementation of the interface, which throws
            // ArgumentOutOfRangeException.
            switch (userResult)
            {
                case SuccessfulMemberUserResolutionResult resolved:
                    return successfulMemberResult(resolved);

                case UnresolvedMemberUserResolutionResult unresolved:
                    return unresolvedMemberResult(unresolved);

                default:
                    throw new ArgumentOutOfRangeException(nameof(userResult));
            }
        }

        public static void Switch(this IMemberUserResolutionResult userResult,
            [InstantHandle] Action<SuccessfulMemberUserResolutionResult> successfulMemberResult,
            [InstantHandle] Action<UnresolvedMemberUserResolutionResult> unresolvedMemberResult)
        {
            switch (userResult)
            {
                case SuccessfulMemberUserResolutionResult resolved:
                    
                    successfulMemberResult(resolved);
                    
                    break;

                case UnresolvedMemberUserResolutionResult unresolved:
                    
                    unresolvedMemberResult(unresolved);
                    
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(userResult));
            }
        }

        /// <summary>
        /// Returns true only for a SuccessfulMemberUserResolutionResult and false for an unresolved
        /// one.
        /// </summary>
        public static bool CanResolve(this IMemberUserResolutionResult userResult)
        {
            return userResult.Match(resolved => true,
                                         unresolved => false);
        }

        /// <summary>
        /// Wraps a successful result as a present Maybe and maps an unresolved one to None, so
        /// callers can use the successful case without their own type check.
        /// </summary>
        public static Maybe<SuccessfulMemberUserResolutionResult> Resolve(this IMemberUserResolutionResult userResult)
        {
            return userResult.Match(resolved => resolved.Maybe(),
                                         unresolved => Maybe.None<SuccessfulMemberUserResolutionResult>());
        }
    }
}

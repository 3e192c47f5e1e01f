using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Security.Diagnostics {
    /// <summary>
    /// Represents the Active Directory diagnosis result for a specific user.
    /// </summary>
    public class AdUserDiagnostic{
        /// <summary>
        /// The user in question.
        /// </summary>
        public User User { get; set; }
        /// <summary>
        /// The result of searching for the user's principal.
        /// </summary>
        public TimedResult<PrincipalModel> UserPrincipal { get; set; }
        /// <summary>
        /// Active Directory authorization groups that the user is a member of.
        /// </summary>
        public TimedResult<IEnumerable<PrincipalModel>> AuthorizationGroups { get; set; }
        /// <summary>
        /// Active Directory token groups that the user is a member of.
        /// </summary>
        public TimedResult<IEnumerable<PrincipalModel>> TokenGroups { get; set; }
        /// <summary>
        /// Active Directory token groups that are global that the user is a member of.
        /// </summary>
        public TimedResult<IEnumerable<PrincipalModel>> TokenGroupsGlobal { get; set; }
        /// <summary>
        /// Active Directory token groups that are global or universal that the user is a member of.
        /// </summary>
        public TimedResult<IEnumerable<PrincipalModel>> TokenGroupsGlobalAndUniversal { get; set; }
    }

    /// <summary>
    /// Represents the Active Directory diagnosis result for a specific group.
    /// </summary>
    public class AdGroupDiagnostic {
        /// <summary>
        /// The group in question.
        /// </summary>
        public Group Group { get; set; }
        /// <summary>
        /// The result of searching for the group's principal.
        /// </summary>
        public TimedResult<PrincipalModel> GroupPrincipal { get; set; }
        /// <summary>
        /// Users that are members of the group.
        /// </summary>
        public TimedResult<IEnumerable<User>> Members { get; set; }
        /// <summary>
        /// Groups that are subgroups of the group.
        /// </summary>
        public TimedResult<IEnumerable<Group>> Subgroups { get; set; }
    }

    /// <summary>
    /// Represents the Active Directory diagnosis result for a specific user's group membership.
    /// </summary>
    public class AdUserGroupDiagnostic {
        /// <summary>
        /// Whether the user is a member of the group.
        /// </summary>
        public bool IsInGroup { get; set; }
    }

    /// <summary>
    /// Represents a model of an AD principal.
    /// </summary>
    public class PrincipalModel {
        /// <summary>
        /// Creates an instance from the given principal.
        /// </summary>
        public static PrincipalModel FromPrincipal(IPrincipal principal) {
            // A null principal maps to null rather than to an empty model, so a lookup that found
            // nothing can be told apart from one that found a principal whose fields are blank.
            if (principal == null) {
                // Callers must treat a null model as "not found"; for example, a
                // TimedResult<PrincipalModel> may carry a null Result with no Exception when the
                // search succeeded but matched no principal.
                return null;
            }
            // Sid and Context are dereferenced without null checks, so a principal with no SID or
            // context throws here rather than yielding null fields. The SID is stored as its
            // string form, and the context is reduced to its name, so the model holds only plain
            // strings and keeps no live directory object.
            return new PrincipalModel() {
                Name = principal.Name,
                DisplayName = principal.DisplayName,
                DistinguishedName = principal.DistinguishedName,
                SamAccountName = principal.SamAccountName,
                Sid = principal.Sid.ToString(),
                ContextName = principal.Context.Name,
            };
        }
        /// <summary>
        /// The principal's name.
        /// </summary>

        public string Name { get; set; }
        /// <summary>
        /// The principal's display (friendly) name.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// The principal's AD distinguished name.
        /// </summary>
        public string DistinguishedName { get; set; }
        /// <summary>
        /// The principal's AD SamAccountName.
        /// </summary>
        public string SamAccountName { get; set; }
        /// <summary>
        /// The principal's Windows SID.
        /// </summary>
        public string Sid { get; set; }
        /// <summary>
        /// The name of the principal's context.
        /// </summary>
        public string ContextName { get; set; }
    }

    /// <summary>
    /// Represents the outcome of a timed operation.
    /// </summary>
    public class TimedResult{
        /// <summary>
        /// The amount of time the operation took.
        /// </summary>
        public TimeSpan ExecutionTime { get; set; }
        /// <summary>
        /// The exception captured from the task.
        /// </summary>
        public Exception Exception { get; set; }
    }
    /// <summary>
    /// Represents the result of the Active Directory analysis and any exception if it occurred.
    /// </summary>
    public class TimedResult<T> : TimedResult{
        /// <summary>
        /// The value that was expected from the process.
        /// </summary>
        public T Result { get; set; }
    }
}

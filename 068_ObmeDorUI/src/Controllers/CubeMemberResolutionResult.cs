/*
 * Models the outcome of resolving cube members as one of two result types: a failure that carries
 * a message, or a success that carries a permission attribute and its filter members. Callers
 * either check WasSuccessful or pass a visitor to Accept, which picks the visitor's overload for
 * the concrete type, so no casts are needed.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Controllers
{
    public abstract class CubeMemberResolutionResult
    {
        public abstract bool WasSuccessful { get; }
        /// <summary>
        /// Each subclass implements this by calling visitor.Visit(this), so the overload is chosen
        /// at compile time by the concrete subclass and returned as T.
        /// </summary>
        public abstract T Accept<T>(ICubeMemberResolutionResultVisitor<T> visitor);
    }

    public class FailedCubeMemberResolutionResult : CubeMemberResolutionResult
    {
        public FailedCubeMemberResolutionResult(string message)
        {
            Message = message;
        }

        public override bool WasSuccessful => false;
        public string Message { get; set; }

        public override T Accept<T>(ICubeMemberResolutionResultVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    public class SuccessfulCubeMemberResolutionResult : CubeMemberResolutionResult
    {
        public SuccessfulCubeMemberResolutionResult(ModelRoleDimensionPermissionAttributeInfo attribute, IReadOnlyList<IModelRoleDimensionPermissionFilter> filterMembers)
        {
            Attribute = attribute;
            FilterMembers = filterMembers;
        }

        public override bool WasSuccessful => true;

        public ModelRoleDimensionPermissionAttributeInfo Attribute { get; set; }

        public IReadOnlyList<IModelRoleDimensionPermissionFilter> FilterMembers { get; set; }

        public override T Accept<T>(ICubeMemberResolutionResultVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}

/*
 * Identifies a solution deployment by the parent folder id and the folder's default-culture name.
 * It has value equality, so ids built from different folder objects compare equal.
 */
using System;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class SolutionDeploymentId : IEquatable<SolutionDeploymentId>
    {
        private readonly Guid _solutionFolderParent;

        private readonly string _solutionFolderName;

        public SolutionDeploymentId(Guid solutionFolderParent, string solutionFolderName)
        {
            _solutionFolderParent = solutionFolderParent;
            _solutionFolderName = solutionFolderName;
        }

        /// <summary>
        /// The folder's own id is not used, so any folder with the same name under the same parent
        /// yields an equal id.
        /// </summary>
        public SolutionDeploymentId(GarmeFen.Core.Resources.Folder solutionFolder) : this(solutionFolder.ParentId,
                                                                                        solutionFolder.Name
                                                                                                      .DefaultCultureValue)
        {
        }

        public bool Equals(SolutionDeploymentId other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Name comparison is ordinal and case-sensitive, so names that differ only in case
            // give different ids.
            return _solutionFolderParent.Equals(other._solutionFolderParent) &&
                   string.Equals(_solutionFolderName, other._solutionFolderName);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return this.Equals((SolutionDeploymentId)obj);
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares, so equal ids get equal hashes.
            return (_solutionFolderParent.GetHashCode() * 397) ^ _solutionFolderName.GetHashCode();
        }
    }
}

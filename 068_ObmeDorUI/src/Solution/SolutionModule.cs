/*
 * Describes a solution module by name, description and a flag for showing it in solution
 * deployment. Equality and hashing depend on the name alone, ignoring letter case.
 */
using System;
using Pelvazo.Text;

namespace ObmeDor.UI.Solution
{
    public class SolutionModule : IEquatable<SolutionModule>
    {
        private readonly string _name;
        private readonly string _description;
        private readonly bool _showInSolutionDeployment;

        public SolutionModule(string tag, string description, bool showInSolutionDeployment)
        {
            this._name = tag;
            this._description = description;
            this._showInSolutionDeployment = showInSolutionDeployment;
        }
        public string Name => this._name;
        public string Description => this._description;

        public bool ShowInSolutionDeployment => this._showInSolutionDeployment;

        public override bool Equals(object obj)
        {
            // The object overload demands the exact same runtime type, so an instance of a derived
            // class never equals a plain SolutionModule here.
            return obj != null &&
                   obj.GetType() == GetType() &&
                   Equals((SolutionModule)obj);
        }

        public bool Equals(SolutionModule other)
        {
            if (other == null)
                return false;
            return other.Name.EqualsIgnoreCase(this.Name);
        }

        public override int GetHashCode()
        {
            // Upper-casing keeps the hash consistent with the case-insensitive Equals, so "Sales"
            // and "sales" hash alike; a null Name throws here.
            return this.Name.ToUpperInvariant().GetHashCode();
        }
    }
}

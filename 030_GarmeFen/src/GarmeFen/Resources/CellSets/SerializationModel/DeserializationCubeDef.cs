using System.Linq;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// The cube definition a stored item is read against (CubeConnectionConverter.GetCubeDefinition).
    /// Each lookup gives the cube's object, or, when the cube does not hold it (or there is no
    /// cube), a plain object carrying the stored unique name, so a saved item still loads with every
    /// part it had.
    /// </summary>
    public class DeserializationCubeDef
    {
        public DeserializationCubeDef(ICubeDefinition realCubeDefinition)
        {
            RealCubeDefinition = realCubeDefinition;
        }

        public ICubeDefinition RealCubeDefinition { get; }

        public IPelvazoDimension GetDimension(string uniqueName) =>
            RealCubeDefinition.GetDimension(uniqueName) ?? new PelvazoDimension { UniqueName = uniqueName };

        public IPelvazoHierarchy GetHierarchy(string uniqueName) =>
            RealCubeDefinition.GetHierarchy(uniqueName) ?? new PelvazoHierarchy { UniqueName = uniqueName };

        public IPelvazoLevel GetLevel(string uniqueName) =>
            RealCubeDefinition.GetLevel(uniqueName) ?? new PelvazoLevel(uniqueName, null);

        public IPelvazoMember GetMember(UniqueNameReference uniqueName) => GetMember(uniqueName.Value);

        public IPelvazoMember GetMember(string uniqueName) =>
            RealCubeDefinition.GetMember(uniqueName) ?? new PelvazoMember(uniqueName, null);

        public IPelvazoNamedSet GetNamedSet(string uniqueName) =>
            RealCubeDefinition.GetNamedSet(uniqueName) ?? new PelvazoNamedSet { UniqueName = uniqueName };

        /// <summary>
        /// The property of that name on a level; given a hierarchy (as cell sets store them), the
        /// first of its levels that has the property.
        /// </summary>
        public IPelvazoMemberProperty GetMemberProperty(UniqueNameReference levelOrHierarchy, string propertyName) =>
            GetMemberProperty(levelOrHierarchy.Value, propertyName);

        public IPelvazoMemberProperty GetMemberProperty(string levelOrHierarchy, string propertyName) =>
            RealCubeDefinition.GetMemberProperty(levelOrHierarchy, propertyName)
            ?? RealCubeDefinition.GetLevels(levelOrHierarchy)?.Select(l => RealCubeDefinition.GetMemberProperty(l.UniqueName, propertyName)).FirstOrDefault(p => p != null)
            ?? new PelvazoMemberProperty(levelOrHierarchy, propertyName);
    }
}

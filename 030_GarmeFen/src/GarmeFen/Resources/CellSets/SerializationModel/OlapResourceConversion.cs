using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using GarmeFen.Resources.Query;
using SerializedOlapResource = GarmeFen.Resources.Olap.SerializationModel.OlapResource;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// What every stored OLAP item shares (id, name, description, cube connection), and the unique
    /// name conversions its parts use: members and tuples are read back against the item's query
    /// (its own calculated members) and the cube.
    /// </summary>
    public static class OlapResourceConversion
    {
        public static T WithSerializedOlapResourceProperties<T>(this T serialized, OlapResource domain) where T : SerializedOlapResource =>
            (T)((SerializedOlapResource)serialized with
            {
                ResourceId = domain.Id,
                Name = domain.Name?.DefaultCultureValue ?? string.Empty,
                NameTranslations = domain.Name?.ToTranslations() ?? GarmeFen.Core.Resources.SerializationModels.Translations.Empty,
                Description = domain.Description?.DefaultCultureValue ?? string.Empty,
                DescriptionTranslations = domain.Description?.ToTranslations() ?? GarmeFen.Core.Resources.SerializationModels.Translations.Empty,
                Connection = CubeConnectionConverter.ToSerializedConnection(domain.Connection)
            });

        /// <summary>
        /// Sets the id, name, description and connection; the connection first matters to callers
        /// that look up the cube definition next.
        /// </summary>
        public static void ApplyDomainOlapResourceProperties(this OlapResource domain, SerializedOlapResource serialized, CubeConnectionConverter cubeConnectionConverter)
        {
            domain.Id = serialized.ResourceId;
            domain.Name = serialized.Name.ToLocalizableString(serialized.NameTranslations);
            domain.Description = (serialized.Description ?? string.Empty).ToLocalizableString(serialized.DescriptionTranslations);
            domain.Connection = cubeConnectionConverter.ToDomainConnection(serialized.Connection);
        }

        public static UniqueNameReference ToSerializedUniqueName(string uniqueName) => uniqueName.ToSerializedUniqueName();

        public static UniqueNameReference[] ToSerializedUniqueNames(IPelvazoTuple tuple) =>
            tuple.MemberUniqueNames().Select(un => un.ToSerializedUniqueName()).ToArray();

        /// <summary>
        /// A member of the item's own query (its unique name carries the query part's id), else the
        /// cube's member.
        /// </summary>
        public static IPelvazoMember ToDomainMember(this UniqueNameReference uniqueName, IMdxQuery query, DeserializationCubeDef cubeDef) =>
            uniqueName.Value.GetPelvazoMember(cubeDef.RealCubeDefinition, query) ?? cubeDef.GetMember(uniqueName);

        public static PelvazoTuple ToDomainTuple(this IEnumerable<UniqueNameReference> uniqueNames, IMdxQuery query, DeserializationCubeDef cubeDef) =>
            new PelvazoTuple(uniqueNames.Select(un => un.ToDomainMember(query, cubeDef)));

        public static CellAddress ToDomainCellAddress(this IEnumerable<UniqueNameReference> uniqueNames, IMdxQuery query, DeserializationCubeDef cubeDef) =>
            new CellAddress(uniqueNames.Select(un => un.ToDomainMember(query, cubeDef)));
    }
}

/*
 * Moves a serialized SPipelineRelationship between V2021P1 and V2021P2 by managing its Cardinality
 * field. Upgrade fills in ManyToOne only when Cardinality is missing or null, so explicit values
 * are kept. Downgrade removes the key when present.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.TypeInfo;
using Newtonsoft.Json.Linq;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2021P2
{
    public class FromV2021P2RelationshipCardinalityUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2021P1;
        public Version ToVersion => PipelineResourceVersion.V2021P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if (!json.ContainsKey("Cardinality") || json["Cardinality"] is null){
                // The enum value is stored directly; whether it ends up as a name or a number
                // depends on the serializer.
                json["Cardinality"] = RelationshipCardinality.ManyToOne;
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == Serialization.ClassNameProvider.NonUiSerializationModel.SPipelineRelationship.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Downgrade also drops a Cardinality that was set explicitly, so values other than
            // ManyToOne are not carried back.
            if (json.ContainsKey("Cardinality"))
            {
                json.Remove("Cardinality");
            }
        }
    }
}

/*
 * Supplies the upgrade steps for the common pipeline definition resource. Each step is a versioned
 * JSON upgrader wrapped in the compressed-JObject adapter. The list is rebuilt on every read of
 * the property, so each caller gets new upgrader and GUID generator instances.
 */
using System.Collections.Generic;
using ObmeDor.UI.Resources.Serialization.Upgraders;
using ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2019P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2019P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2019P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2019P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2020P1;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization
{
    internal class CommonPipelineDefinitionResourceUpgraderProvider
    {
        /// <summary>
        /// The steps are listed in the order of the versions in their names. Two steps each build
        /// their own string-to-localizable-string upgrader, and each of those upgraders gets its
        /// own GUID generator.
        /// </summary>
        public static IEnumerable<ResourceUpgrade> Upgraders => new List<ResourceUpgrade>()
            {
                new CompressedJObjectUpgraderAdapter(new FromV2018P1AddColumnIdUpgrader(new GuidGenerator())),
                new CompressedJObjectUpgraderAdapter(new FromV2019P1AddColumnDescriptionUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
                new CompressedJObjectUpgraderAdapter(new FromV2019P2RemoveTableNameUpgrader()),
                new CompressedJObjectUpgraderAdapter(new FromV2019P3ConsolidateColumnNamesUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
                new CompressedJObjectUpgraderAdapter(new FromV2019P4AddColumnOptionalUpgrader())
            };
    }
}

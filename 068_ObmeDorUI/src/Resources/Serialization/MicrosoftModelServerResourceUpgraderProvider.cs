/*
 * Lists the upgrade steps for a model server resource as ResourceUpgrade objects, mixing
 * JObjectUpgraderAdapter, CompressedJObjectUpgraderAdapter and upgraders added directly. Version
 * constants come from MicrosoftModelServerResourceVersion through the static using.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelServerResource.V2016P1R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelServerResource.V2017P1R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelServerResource.V2018P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelServerResource.V2024P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R17;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R26;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R29;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R07;
using static ObmeDor.UI.Resources.TypeInfo.MicrosoftModelServerResourceVersion;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Has no instance members; callers read the static Upgraders property. It shares
    /// From2016P0R25MicrosoftModelServerResourceUpgrader with the data source metadata provider.
    /// </summary>
    internal class MicrosoftModelServerResourceUpgraderProvider
    {
        /// <summary>
        /// Each read builds a fresh list and fresh upgraders. The two version-pair steps chain:
        /// V2016P1R02 to V2016P1R03, then V2016P1R03 to V2016P1R04. After
        /// CompressedJsonStringUpgrader, every adapter entry is the compressed kind.
        /// </summary>
        public static IEnumerable<ResourceUpgrade> Upgraders => new List<ResourceUpgrade>
        {
            new JObjectUpgraderAdapter(new FromV2015P0R16MoveBulkCopyBatchSizeUpgrader()),
            new From2016P0R25MicrosoftModelServerResourceUpgrader(),
            new JObjectUpgraderAdapter(new FromV2016P0R28LastTestConnectionTriggerSummaryUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P1R01MoveLastConnectionSummaryAndStatusUpgrader()),
             new CompressedJsonStringUpgrader(V2016P1R02, V2016P1R03),
            new LocalizableStringDefaultCultureAndDifferentiatorUpgrader(V2016P1R03, V2016P1R04),
             new CompressedJObjectUpgraderAdapter(new FromV2016P1R04AddShowHiddenObjectsOption()),
             new CompressedJObjectUpgraderAdapter(new FromV2017P1R01AddProvisionedCubeOptionsUpgrader()),
             new CompressedJObjectUpgraderAdapter(new FromV2018P1AddDefaultAzureLoginType()),
        };
    }
}

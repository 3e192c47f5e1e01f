/*
 * Describes the model server connection resource: it affects the list of available connections,
 * cannot be exported, and combines data-modelling permission with designer-only connect-service
 * permission. Its schema version comes from MicrosoftModelServerResourceVersion, and upgrades are
 * accepted from 2014.0.80.1 upward.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public class MicrosoftModelServerResourceTypeInfo : ResourceTypeInfo
    {
        public override string LocalizedName => ModelServerText.MicrosoftModelServerResourceName;

        public override bool AffectsAvailableConnections => true;

        public override PermissionRequirements PermissionRequirements => new CompositePermissionRequirements(
            new DataModelingPermissionRequirements(),
            new DesignerOnlyResourceTypePermissionRequirements(ResourceDesignPermissionAction.ConnectService));

        public override bool IsExportable => false;

        public override Version CurrentSchemaVersion => MicrosoftModelServerResourceVersions.LatestVersion;

        public override Version MinimumUpgradableSchemaVersion => new Version("2014.0.80.1");

        public override IEnumerable<IResourceUpgrade> Upgrades =>
            MicrosoftModelServerResourceUpgraderProvider.Upgraders;
    }
}

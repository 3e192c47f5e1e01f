/*
 * Gives every serialized SCdmColumn a fresh Id in the V2019P2 to V2019P3 step. The Guid comes from
 * an injected IGuidGenerator, so the caller decides where ids come from.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P3
{
public partial class FromV2019P2CdmColumnIdUpgrader : IJObjectUpgrader
{
    /// <summary>
    /// Set once by the constructor and used for every upgraded column.
    /// </summary>
    private IGuidGenerator _guidGenerator;

    public FromV2019P2CdmColumnIdUpgrader(IGuidGenerator guidGenerator)
    {
        _guidGenerator = guidGenerator;
    }

    #region IJObjectUpgrader

    public Version FromVersion => PipelineResourceVersion.V2019P2;

    public Version ToVersion => PipelineResourceVersion.V2019P3;

    #endregion

    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // Any existing Id is replaced. Each call draws a new Guid, so two columns share an id only
        // if the generator repeats one.
        json["Id"] = _guidGenerator.NewGuid().ToString();
    }

    #endregion

    #region IJObjectUpgrader

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SCdmColumn, ObmeDor.SerializationModel";
    }

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}
}

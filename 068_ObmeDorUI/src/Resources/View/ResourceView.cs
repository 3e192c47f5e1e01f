/*
 * Defines how modeller resources appear in the resource UI: icon, icon name, menu level, save
 * options and one selection item per view. ModellerResourceView<T> supplies the defaults: design
 * mode only, no style sheets, no consumer or React view, the data model category, no display
 * targets, and an icon path built from the embedded icon. For each resource state type, an
 * abstract generic subclass chooses the icons, and two empty concrete classes close it over the
 * editable and the published resource, each registered as a single IResourceView instance. The
 * model server, solution and wizard views change save, menu or display behaviour, and the model
 * server's display targets depend on licensed features.
 */
using ObmeDor.Core.DomainModel;
namespace ObmeDor.UI.Resources.View
{
    using System;
    using System.Collections.Generic;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Resources;
    using GarmeFen.Core.Security;
    using GarmeFen.Licensing;
    using ObmeDor.Core.DomainModel.CommonDataModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Processing.Scripts;
    using ObmeDor.Core.Security;
    using ObmeDor.Core.Source;
    using ObmeDor.UI.Helper;
    using Pelvazo.Text;
    using Pelvazo.Web.Core;
    using Pelvazo.Web.Core.Resources;
    using Pelvazo.Web.Core.StyleSheets;

    /// <typeparam name="T">The type of the resource.</typeparam>
    public abstract class ModellerResourceView<T> : IResourceViewInfo, IResourceView where T : Resource
    {
        /// <summary>
        /// Gets a value indicating whether this instance can save.
        /// </summary>
        public virtual bool CanSave
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance allow save as.
        /// </summary>
        public virtual bool AllowSaveAs
        {
            get { return false; }
        }

        public Type ResourceType
        {
            get
            {
                return typeof(T);
            }
        }

        public IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            get
            {
                return new[] { ResourceControlType.Design };
            }
        }

        public IEnumerable<string> ResourceStyleSheets
        {
            get { return Array.Empty<string>(); }
        }

        public IEnumerable<string> PrintStyleSheets
        {
            get { return Array.Empty<string>(); }
        }

        public IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // Exactly one item is yielded. It is built from the virtual ResourceCategory and
                // DisplayTargets, so subclass overrides flow into it; 30 is passed as given.
                yield return new ResourceSelectionItem(this, this.ResourceCategory, this.DisplayTargets, 30);
            }
        }

        protected virtual ResourceCategory ResourceCategory
        {
            get
            {
                return ResourceCategory.DataModel;
            }
        }

        protected virtual ResourceSelectionDisplayTargets DisplayTargets
        {
            // None by default; views override this to appear in selection targets.
            get { return ResourceSelectionDisplayTargets.None; }
        }

        /// <summary>
        /// Each concrete view names an SVG embedded in its own assembly; IconPath wraps it unless a
        /// subclass overrides IconPath.
        /// </summary>
        protected abstract EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties);

        /// <summary>
        /// Ignores themeId; no view here supplies a theme preview.
        /// </summary>
        public string ThemePreviewThumbnailUrl(Guid themeId)
        {
            return string.Empty;
        }

        public virtual MenuLevel MenuLevel(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.Model;
        }

        public bool ConsumerViewSupported
        {
            get { return false; }
        }

        public bool HasReactView
        {
            get { return false; }
        }

        public virtual ContentPath IconPath(ResourceProperties resourceProperties)
        {
            // DataSourceResourceView replaces this default with a path chosen per package.
            return EmbeddedContentPath.Create(EmbeddedIcon(resourceProperties));
        }

        public virtual IconName IconName(ResourceProperties resourceProperties)
        {
            // Null means no named icon. Pipeline and data source views keep this null; the other
            // views here return a named icon.
            return null;
        }
    }
  
  /// <summary>
  /// Shared by the editable and published common pipeline definition views, which both use the
  /// unified layer image and icon name.
  /// </summary>
  public abstract class CommonPipelineDefinitionResourceView<T> : ModellerResourceView<T>
    where T : JsonResource<ICommonPipelineDefinitionState>
  {
    /// <summary>
    /// Repeats the base value None.
    /// </summary>
    protected override ResourceSelectionDisplayTargets DisplayTargets
    {
      get { return ResourceSelectionDisplayTargets.None; }
    }

    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.UnifiedLayer.svg");
    }

    public override IconName IconName(ResourceProperties resourceProperties)
    {
      return Pelvazo.Web.Core.IconNames.UnifiedLayer;
    }
  }

  /// <summary>
  /// Registered with Autofac as a single instance exposed as IResourceView; the other concrete
  /// views below use the same attribute.
  /// </summary>
  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class CommonPipelineDefinitionResourceView : CommonPipelineDefinitionResourceView<CommonPipelineDefinitionResource>
  {
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class PublishedCommonPipelineDefinitionResourceView : CommonPipelineDefinitionResourceView<PublishedCommonPipelineDefinitionResource>
  {
  }

  public abstract class DataSourceResourceView<T> : ModellerResourceView<T>
    where T : JsonResource<IDataSourceState>
  {
    public override ContentPath IconPath(ResourceProperties resourceProperties)
    {
      // With a null resourceProperties, the null-conditional yields null, which does not equal
      // true. Such a resource falls through to the generic icon, as do properties without an
      // extended value.
      if (resourceProperties?.ExtendedProperties.HasValue == true)
      {
        // Reads the package id from the data source extended properties and serves the icon per
        // package through the DataSourceIcon path.
        string name = resourceProperties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>().PackageId;
        var resourcePath = new DataSourcePackageId(name);

        return new ContentPath("DataSourceIcon", resourcePath);
      }

      return ModellerUIContent.Images_DataSourceGeneric_svg;
    }

    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.DataSourceGeneric.svg");
    }
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class DataSourceResourceView : DataSourceResourceView<DataSourceResource>
  {
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class PublishedDataSourceResourceView : DataSourceResourceView<PublishedDataSourceResource>
  {
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class MicrosoftModelServerResourceView : ModellerResourceView<MicrosoftModelServerResource>
  {
    // Consulted on every read of DisplayTargets, so the result follows the current licensing
    // answer.
    private readonly ILicensedFeaturesProvider staticLicensedFeaturesProvider;
    public MicrosoftModelServerResourceView(ILicensedFeaturesProvider staticLicensedFeaturesProvider)
    {
      this.staticLicensedFeaturesProvider = staticLicensedFeaturesProvider;
    }

    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.ModelServer.svg");
    }

    // Returns the same value as the base.
    protected override ResourceCategory ResourceCategory
    {
      get
      {
        return ResourceCategory.DataModel;
      }
    }

    protected override ResourceSelectionDisplayTargets DisplayTargets
    {
      get
      {
        // Example: with Dataset design licensed and Feature.Reporting not licensed, neither
        // condition holds and All is returned. If Dataset is unlicensed or reporting is licensed,
        // Default is returned.
        if (!this.staticLicensedFeaturesProvider.IsLicensed(ResourceDesignPermissionAction.Dataset) || this.staticLicensedFeaturesProvider.IsLicensed("Feature.Reporting"))
        {
          return ResourceSelectionDisplayTargets.Default;
        }

        return ResourceSelectionDisplayTargets.All;
      }
    }

    public override bool AllowSaveAs
    {
      get
      {
        return true;
      }
    }

    public override IconName IconName(ResourceProperties resourceProperties)
    {
      return Pelvazo.Web.Core.IconNames.ModelServer;
    }
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class ModelRoleResourceView : ModelRoleResourceView<ModelRoleResource>
  {
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class PublishedModelRoleResourceView : ModelRoleResourceView<PublishedModelRoleResource>
  {
  }

  /// <summary>
  /// Base for the editable and published role views, which share Role.svg and the Roles icon name.
  /// </summary>
  public abstract class ModelRoleResourceView<T> : ModellerResourceView<T>
    where T : JsonResource<IModelRoleState>
  {
    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.Role.svg");
    }

    public override IconName IconName(ResourceProperties resourceProperties)
    {
        return Pelvazo.Web.Core.IconNames.Roles;
    }
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class ModelWizardResourceView : ModellerResourceView<ModelWizardResource>
  {
    // The wizard appears in every selection target, cannot be saved, and opens at the Frequent
    // menu level instead of Model.
    protected override ResourceSelectionDisplayTargets DisplayTargets
    {
        get { return ResourceSelectionDisplayTargets.All; }
    }

    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.Model.svg");
    }

    public override IconName IconName(ResourceProperties resourceProperties)
    {
      return Pelvazo.Web.Core.IconNames.Model;
    }

    public override bool CanSave
    {
      get
      {
        return false;
      }
    }

    public override MenuLevel MenuLevel(ResourceProperties resourceProperties)
    {
      return Pelvazo.Web.Core.Resources.MenuLevel.Frequent;
    }
  }

  public abstract class ModelResourceView<T> : ModellerResourceView<T>
    where T : JsonResource<IModelState>
  {
    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.Model.svg");
    }

    public override IconName IconName(ResourceProperties resourceProperties)
    {
      return Pelvazo.Web.Core.IconNames.Model;
    }
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class ModelResourceView : ModelResourceView<ModelResource>
  {
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class PublishedModelResourceView : ModelResourceView<PublishedModelResource>
  {
  }

  public abstract class PipelineResourceView<T> : ModellerResourceView<T>
    where T : JsonResource<IPipelineState>
  {
    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      // The image depends on the pipeline's analytics flags, resolved by IconResourceName.
      return new EmbeddedImage(this.GetType().Assembly, IconResourceName(resourceProperties));
    }

    /// <summary>
    /// Both dimension and measure group analytics give PipelineMeasureDimension, dimension only
    /// gives PipelineDimension, and measure group only gives PipelineMeasure. Neither flag, or null
    /// properties, gives the plain Pipeline image.
    /// </summary>
    private static string IconResourceName(ResourceProperties resourceProperties)
    {
      if (resourceProperties != null)
      {
        // Assumes that non-null properties carry PipelineResourceProperties as their extended
        // value; the direct cast throws otherwise.
        var pipelineResourceProperties = (PipelineResourceProperties)resourceProperties.ExtendedProperties.Value;
        if (pipelineResourceProperties.DimensionAnalyticsEnabled)
        {
          if (!pipelineResourceProperties.MeasureGroupAnalyticsEnabled)
          {
            return "ObmeDor.UI.Images.PipelineDimension.svg";
          }
          return "ObmeDor.UI.Images.PipelineMeasureDimension.svg";
        }
        if (pipelineResourceProperties.MeasureGroupAnalyticsEnabled)
        {
          return "ObmeDor.UI.Images.PipelineMeasure.svg";
        }
      }

      return "ObmeDor.UI.Images.Pipeline.svg";
    }
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class PipelineResourceView : PipelineResourceView<PipelineResource>
  {
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class PublishedPipelineResourceView : PipelineResourceView<PublishedPipelineResource>
  {
  }

  /// <summary>
  /// Base for the editable and published process script views, which share the script image and
  /// icon name.
  /// </summary>
  public abstract class ProcessScriptResourceView<T> : ModellerResourceView<T>
    where T : JsonResource<IMutableProcessScriptState>
  {
    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.ProcessScript.svg");
    }

    public override IconName IconName(ResourceProperties resourceProperties)
    {
      return Pelvazo.Web.Core.IconNames.Script;
    }
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class ProcessScriptResourceView : ProcessScriptResourceView<ProcessScriptResource>
  {
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class PublishedProcessScriptResourceView : ProcessScriptResourceView<PublishedProcessScriptResource>
  {
  }

  [SingleInstance(As = new[] { typeof(IResourceView) })]
  public class SolutionResourceView : ModellerResourceView<SolutionResource>
  {
    protected override EmbeddedImage EmbeddedIcon(ResourceProperties resourceProperties)
    {
      return new EmbeddedImage(GetType().Assembly, "ObmeDor.UI.Images.Solution.svg");
    }

    public override IconName IconName(ResourceProperties resourceProperties)
    {
      return Pelvazo.Web.Core.IconNames.Install;
    }

    // Solutions appear in the default selection targets and, unlike the base, allow Save As.
    protected override ResourceSelectionDisplayTargets DisplayTargets
    {
      get
      {
        return ResourceSelectionDisplayTargets.Default;
      }
    }

    public override bool AllowSaveAs
    {
      get
      {
        return true;
      }
    }
  }


}

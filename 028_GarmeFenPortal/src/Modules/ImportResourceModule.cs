/*
 * Registers the import view's services: a resource view info for Import resources, plus the cube
 * mapping and references providers, which are read from the resolved IImportViewState rather than
 * built here.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Web.Core.Resources;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public class ImportResourceModule : IViewModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ResourceViewInfo<Import>>().As<IResourceViewInfo>();
            builder.Register(c => c.Resolve<IImportViewState>().CubeMappingProvider).As<ICubeMappingProvider>();
            builder.Register(c => c.Resolve<IImportViewState>().ReferencesProvider).As<IReferencesProvider>();
        }
    }
}

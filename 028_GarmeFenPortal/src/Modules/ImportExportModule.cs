using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules;

/// <summary>
/// Registers default DI instances for import/export.
/// </summary>
public class ImportExportModule : Module {
	/// <inheritdoc />
	protected override void Load(ContainerBuilder builder) {
		// The fully qualified name is required because the class shares its name with its
		// namespace.
		builder.RegisterType<GarmeFen.Resources.ImportExport.ImportExport>().As<IImportExport>();
		builder.RegisterType<Helpers.ResourceExportFileCreator>().As<IResourceExportFileCreator>();
	}
}

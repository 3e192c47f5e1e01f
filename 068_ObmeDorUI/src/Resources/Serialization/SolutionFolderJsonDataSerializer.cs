/*
 * Connects solution-folder state to the generic JSON serializer base by mapping
 * ISolutionFolderState to SSolutionFolder and back, shared via Instance.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.Serialization.Converters;

namespace ObmeDor.UI.Resources.Serialization
{
	public class SolutionFolderJsonDataSerializer : SerializationModelJsonDataSerializer<ISolutionFolderState, SSolutionFolder>
	{
		protected override SSolutionFolder ConvertToSerializationModel(ISolutionFolderState data) => _converter.ToSerializationModel(data);
		protected override ISolutionFolderState ConvertToDomainModel(SSolutionFolder settings) => _converter.ToDomainModel(settings);

		public static readonly SolutionFolderJsonDataSerializer Instance = new SolutionFolderJsonDataSerializer();

		/// <summary>
		/// Resolves the concrete SolutionFolderConverter rather than an interface, and the
		/// container must supply it before Instance is created on first use of this class.
		/// </summary>
		readonly SolutionFolderConverter _converter = SerializationContainer.Container.Resolve<SolutionFolderConverter>();
	}
}

/*
 * Connects merge state to the generic JSON serializer base by mapping IMergeState to SMerge and
 * back through a resolved converter, shared via Instance.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.Serialization.Converters;

namespace ObmeDor.UI.Resources.Serialization
{
	public class MergeJsonDataSerializer : SerializationModelJsonDataSerializer<IMergeState, SMerge>
	{
		protected override SMerge ConvertToSerializationModel(IMergeState data) => _converter.ToSerializationModel(data);
		protected override IMergeState ConvertToDomainModel(SMerge settings) => _converter.ToDomainModel(settings);

		public static readonly MergeJsonDataSerializer Instance = new MergeJsonDataSerializer();

		/// <summary>
		/// Resolved while Instance is constructed, so the container must provide IMergeConverter
		/// before this class is first used.
		/// </summary>
		readonly IMergeConverter _converter = SerializationContainer.Container.Resolve<IMergeConverter>();
	}
}

/*
 * Converts OData user credentials between the domain and serialization models by copying the
 * password in both directions. No other value is carried, and the converter holds no state.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
	[SingleInstance(As = new[] { typeof(IODataUserCredentialsConverter) })]
	public class ODataUserCredentialsConverter : ReferenceTypeConverter<ODataUserCredentials, SODataUserCredentials>, IODataUserCredentialsConverter
	{
		protected override SODataUserCredentials ToSerializationModelWhenNotNull(ODataUserCredentials domainModel)
		{
			return new SODataUserCredentials()
			{
				Password = domainModel.Password
			};
		}

		protected override ODataUserCredentials ToDomainModelWhenNotNull(SODataUserCredentials serializationModel)
		{
			return new ODataUserCredentials(serializationModel.Password);
		}
	}
}

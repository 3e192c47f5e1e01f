/*
 * Converts Tableau reader credentials between the domain type and the serialization type by
 * copying the username and password across in each direction.
 */
using Autofac.AttributeExtensions;
using SM = ObmeDor.Core.Tableau;
using SDM = ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    /// <summary>
    /// Registered in the container as a single shared instance that is resolved through the
    /// converter interface.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITableauReaderCredentialsConverter) })]
    public class TableauReaderCredentialsConverter : ReferenceTypeConverter<SM.TableauReaderCredentials, SDM.STableauReaderCredentials>,
        ITableauReaderCredentialsConverter
    {
        protected override SDM.STableauReaderCredentials ToSerializationModelWhenNotNull(SM.TableauReaderCredentials domainModel)
        {
            // The password is copied into the serialization model exactly as it is.
            return new SDM.STableauReaderCredentials
            {
                Username = domainModel.Username,
                Password = domainModel.Password
            };
        }

        protected override SM.TableauReaderCredentials ToDomainModelWhenNotNull(SDM.STableauReaderCredentials serializationModel)
        {
            return new SM.TableauReaderCredentials(serializationModel.Username, serializationModel.Password);
        }
    }
}

/*
 * Makes sure a configured data source has a user parameter with a given name and data type. It
 * reuses the first parameter found by name, or adds a new one with a fresh id. Registered as a
 * single instance, it keeps no state of its own.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion
{
    [SingleInstance]
    public class ParameterInitializer
    {
        public UserParameter GetOrCreateUserParameter(IConfiguredDataSource dataSource, ParameterName name, DataType dataType)
        {
            var existingUserParameter = GetUserParameter(dataSource, name);

            if (existingUserParameter != null)
            {
                // An existing parameter's data type is overwritten with the requested one, so the
                // returned parameter always carries that type.
                existingUserParameter.DataType = dataType;
                return existingUserParameter;
            }
            
            return AddUserParameter(dataSource, name, dataType);
        }

        private static UserParameter AddUserParameter(IConfiguredDataSource dataSource, ParameterName name, DataType dataType)
        {
            var parameter = new UserParameter(ParameterId.New())
            {
                Name = name,
                DataType = dataType
            };
            // The parameter is added to the data source before it is returned, so a later call
            // with the same name finds it instead of adding another.
            dataSource.AddParameter(parameter);
            
            return parameter;
        }

        private static UserParameter GetUserParameter(IConfiguredDataSource dataSource, ParameterName name)
        {
            // Names are compared with ==; if several parameters share a name, the first one wins.
            return dataSource.UserParameters.FirstOrDefault(p => p.Name == name);
        }
    }
}

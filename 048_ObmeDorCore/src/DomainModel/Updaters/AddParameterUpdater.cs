/*
 * Adds a new user parameter to a parameter provider. The parameter gets the caller's id, a
 * maximum-length string data type, and a default name that the injected name generator makes
 * unique against the names already in the provider.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Updaters
{
    public class AddParameterUpdater : IAddParameterUpdater
    {
        private readonly IUniqueNameGenerator m_UniqueNameGenerator;

        public AddParameterUpdater(IUniqueNameGenerator uniqueNameGenerator)
        {
            m_UniqueNameGenerator = uniqueNameGenerator;
        }

        public void AddParameter(IMutableParameterProvider hasParameters, Guid id)
        {
            hasParameters.AddParameter(CreateParameter(hasParameters, id));
        }

        private UserParameter CreateParameter(IMutableParameterProvider hasParameters, Guid id)
        {
            // The name generator starts from the default parameter name and compares it with the
            // raw string Value of each existing parameter name, which is reached through a cast to
            // TypedString.
            var name = m_UniqueNameGenerator.MakeUniqueWithoutSpaces(ParameterText.NewParameterDefaultName, hasParameters.Parameters.Select(p => ((TypedString)p.Name).Value));
            return new UserParameter(new ParameterId(id))
            {
                DataType = StringDataType.Max,
                Name = new ParameterName(name)
            };
        }
    }
}

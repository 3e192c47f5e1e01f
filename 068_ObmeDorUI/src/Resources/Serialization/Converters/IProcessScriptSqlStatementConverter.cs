using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.DataSource;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IProcessScriptSqlStatementState to and from its serialization model SProcessScriptSqlStatement; implemented by ProcessScriptSqlStatementConverter.
    /// </summary>
    public interface IProcessScriptSqlStatementConverter : ISerializationConverter<IProcessScriptSqlStatementState, SProcessScriptSqlStatement>
    {
    }
}

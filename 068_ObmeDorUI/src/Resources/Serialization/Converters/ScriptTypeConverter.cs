/*
 * Maps ScriptType to SProcessScriptExecutionPhase and back through the ConvertByText extension,
 * with the type arguments swapped for each direction. Unlike the other converters it does not
 * derive from ReferenceTypeConverter.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class ScriptTypeConverter : IScriptTypeConverter
    {
        public SProcessScriptExecutionPhase ToSerializationModel(ScriptType domainModel)
        {
            return domainModel.ConvertByText<ScriptType, SProcessScriptExecutionPhase>();
        }

        public ScriptType ToDomainModel(SProcessScriptExecutionPhase serializationModel)
        {
            return serializationModel.ConvertByText<SProcessScriptExecutionPhase, ScriptType>();
        }
    }
}

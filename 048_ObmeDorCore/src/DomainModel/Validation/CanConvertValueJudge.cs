/*
 * Decides whether a string can be converted to a data type by running the real conversion through
 * the injected converter and discarding the result. Registered as one shared instance under its
 * interface.
 */
using System;
using System.Runtime.Remoting;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;
using DateTimeIsNotWholeDayException = ObmeDor.SqlGraph.DataTypes.DateTimeIsNotWholeDayException;

namespace ObmeDor.Core.DomainModel.Validation
{
    [SingleInstance(As = [typeof(ICanConvertValueJudge)])]
    public class CanConvertValueJudge : ICanConvertValueJudge
    {
        readonly IInvariantStringToDataTypeConverter converter;

        public CanConvertValueJudge(IInvariantStringToDataTypeConverter converter)
        {
            this.converter = converter;
        }

        public bool CanConvertValue(string value, DataType dataType)
        {
            // Only the four exception types below mean the value cannot be converted and give
            // false; any other exception thrown by the converter reaches the caller.
            try
            {
                converter.ConvertValue(dataType, value);
                return true;
            }
            catch (RemotingException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (DateTimeIsNotWholeDayException)
            {
                return false;
            }
        }
    }
}

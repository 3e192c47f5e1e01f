/*
 * Classifies filter operator types. Unary operators take no comparison value: IsEmpty, HasValue,
 * IsNull and IsNotNull. String operators are IsEmpty and HasValue plus Contains, StartsWith and
 * EndsWith.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Filter {
	public static class OperatorTypeExtensions {

        /// <summary>
        /// IsNull and IsNotNull are unary but not string operators, so IsUnary is true for them
        /// while IsStringOperator is false.
        /// </summary>
        public static bool IsUnary(this OperatorType operatorType) {
            return operatorType.IsUnaryStringOperator() || operatorType == OperatorType.IsNull || operatorType == OperatorType.IsNotNull;
        }

        public static bool IsStringOperator(this OperatorType operatorType) {
            return operatorType.IsUnaryStringOperator() || operatorType.IsBinaryStringOperator();
        }

        public static bool IsUnaryStringOperator(this OperatorType operatorType) {
            return operatorType == OperatorType.IsEmpty || operatorType == OperatorType.HasValue;
        }

        public static bool IsBinaryStringOperator(this OperatorType operatorType) {
            // Any operator not listed here, including IsEmpty and HasValue, falls to default and
            // returns false.
            switch(operatorType) {
                case OperatorType.Contains  :
                case OperatorType.EndsWith  :
                case OperatorType.StartsWith: return true;
                default                     : return false;
            }
        }
	}
}

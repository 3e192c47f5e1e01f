namespace Pelvazo.Olap.Query
{
    using System.Text.RegularExpressions;
    using GarmeFen.Resources.Query;
    using QueryText = GarmeFen.Resources.Query.QueryText;
    using Pelvazo.Exceptions;
    using Pelvazo.Query;
    using Pelvazo.Text;

    /// <summary>
    /// Analysis Services error codes: string forms are unsigned, and int forms are the signed
    /// values of the same 32-bit codes.
    /// </summary>
    public static class SsasErrors
    {
        #region Public Variables

        /// <summary>
        /// Marker in a server error message; the text after its first occurrence is shown to the
        /// user as it is.
        /// </summary>
        public const string PelvazoPassThroughErrorCode = "PelvazoPassThroughErrorCode:";
        /// <summary>
        /// Execution of an XMLA statement or a DDL/DML operation on a cube has been canceled by the user.
        /// </summary>
        public const string OperationCanceledErrorCode = "3239837698";
        public const string XmlaResultTimeoutErrorCode = "3238789169";
        public const string AS2008R2UserCanceledOperation = "3239837706";
        public const string MissingDimension = "3238658054";
        public const string MissingLevel = "3238658056";
        public const string MissingMember = "3238658057";
        public const string TooManyTuples = "3238658208";
        public const string InternalAnalysisServicesError = "3238002688";
        public const int AS2008R2ContextErrorCode = -1056833473;
        public const int CanQueryForSetErrorCode = -1056309197;
        public const int AdomdRequestTimeoutErrorCode = -1056178127;
        /// <summary>
        /// The dimensionality of the set is inconsistent with the dimensionality of the other set.
        /// </summary>
        public const int DimensionalityClash = -1056309248;
        /// <summary>
        /// The function ZZ does not exist.
        /// </summary>
        public const int FunctionDoesNotExist = -1056309167;
        /// <summary>
        /// A filter set cannot include a set with members from two measure groups.
        /// </summary>
        public const int MultipleMeasuresInFilter = -1056309004;

        public const int CubeNotFoundOrInsufficientAccess = -1055391743;

        public const int CubeSecurityExpressionInvalidErrorCode = -1055391705;

        /// <summary>
        /// Level object not found when a member was parsed from a string.
        /// </summary>
        public const int LevelObjectNotFoundWhenStringParsed = -1056309240;
        /// <summary>
        /// Cannot combine member and calculated member in a filter set.
        /// </summary>
        public const int CannotCombineMemberAndCalculatedMemberInFilterSet = -1056309003;
        /// <summary>
        /// String to member conversion constraints were violated.
        /// </summary>
        public const int StringToMemberConstraintViolated = -1056309038;
        /// <summary>
        /// Syntax error.
        /// </summary>
        public const int SyntaxErrorCode = -1056047102;
        public const int UnexpectedErrorWhenOpeningCubeErrorCode = -1056964586;
        public const int InsufficientConnectingUserPermissionErrorCode = -1056178141;

        /// <summary>
        /// The current session is no longer valid due to structural changes in the OLAP database.
        /// </summary>
        public const int CurrentSessionNoLongerValidDueToStructuralChanges = -1056309094;
        #endregion

        #region Operations
        /// <summary>
        /// Throws a LocalizedException holding only the text after the marker. For "x
        /// PelvazoPassThroughErrorCode:Bad date" the message becomes "Bad date". Returns normally
        /// when there is no marker.
        /// </summary>
        public static void CheckErrorMessageForPassThroughException(string errorMessage)
        {
            if (errorMessage.Contains(PelvazoPassThroughErrorCode))
            {
                // The lazy "^.*?" strips only up to the first marker, so any later marker stays in
                // the message.
                Regex regex = new Regex($@"^.*?{PelvazoPassThroughErrorCode.EscapeForRegex()}");
                var modifiedMessage = regex.Replace(errorMessage, "");
                throw new LocalizedException(modifiedMessage, modifiedMessage, modifiedMessage);
            }
        }

        /// <summary>
        /// Returns a localized message for a known code, otherwise null.
        /// </summary>
        public static string GetLocalizedErrorMessage(string errorCodeString)
        {
            // Input that cannot be parsed leaves errorCode at 0, which matches no case and so
            // returns null.
            uint.TryParse(errorCodeString, out uint errorCode);
            switch (errorCode)
            {
                #region For cases we have discovered, but have not fully analyzed
                case 3238658258:
                    return QueryText.Error_ContextDateNotInCube;
                    #endregion
            }

            return null;
        }
        #endregion
    }
}

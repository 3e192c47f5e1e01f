namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// Numeric values follow declaration order; append new members at the end.
    /// </summary>
    public enum SAzureLoginType
    {
        Password,
        Interactive,
        // Named by 068's Azure Analysis Services server converter (AnalysisServicesLoginType.AzureAD and
        // .ServicePrincipal stored under these); appended.
        AzureAdImpersonation,
        EntraIdServicePrincipal
    }
}

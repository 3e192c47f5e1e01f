namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// Numeric values follow declaration order; append new members at the end.
    /// </summary>
    public enum SAzureLoginType
    {
        Password,
        Interactive
    }
}

namespace Pelvazo.FeatureSwitching
{
    /// <summary>How far the feature behind a switch has come.</summary>
    public enum FeatureSwitchStage
    {
        /// <summary>Only for the developers.</summary>
        Private,
        /// <summary>Being tried out.</summary>
        Experimental,
        /// <summary>A switch of behaviour, not of a feature.</summary>
        Logical,
        /// <summary>Part of the feature is done.</summary>
        Partial,
        /// <summary>Done and available to be switched on.</summary>
        Available,
        /// <summary>In use.</summary>
        Active,
        /// <summary>On for good: without an override the switch is enabled.</summary>
        Permanent,
        /// <summary>Kept for old data only; to be removed.</summary>
        Deprecated,
    }
}

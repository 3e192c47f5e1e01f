namespace ObmeDor.CubeClient
{
    /// <summary>
    /// What the cube server says about a model's cube database: missing, online, and
    /// whether this product deployed and owns it (the values the cube executors return).
    /// </summary>
    public enum CubeStatus
    {
        NotFound,
        Online,
        Owned,
        Unowned,
        DeployedByPelvazo,
        NotDeployedByPelvazo
    }
}

namespace LicenseAgent
{
    /// <summary>
    /// Operation kinds known to the agent.
    /// </summary>
    public enum OperationTypes
    {
        Activate,
        Validate,
        Update,
        Get
    }
    public enum ActivationModes
    {
        Online,
        Offline
    }
}

namespace Common {
    /// <summary>
    /// What drives the super sale pack state machine; declared for its callers.
    /// </summary>
    public enum SuperSalePackStateMachineTrigger {
    }
}

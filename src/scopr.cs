namespace evnerel
{
    /// <summary>
    /// Operator type.
    /// </summary>
    public enum scopr
    {
        /// <summary>
        /// Entropy
        /// </summary>
        ent,
        /// <summary>
        /// Exponential
        /// </summary>
        exp,
        /// <summary>
        /// Logarithm
        /// </summary>
        log,
        /// <summary>
        /// raise to a power
        /// </summary>
        pow,
        /// <summary>
        /// Square root.
        /// </summary>
        sqrt,

    };
}

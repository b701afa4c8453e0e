namespace Components.UI.Macros.Input
{
    /// <summary>
    /// Represents the type of comparison between a number and a (possibly fuzzy) threshold.
    /// </summary>
    public enum ConditionComparisonType
    {
        /// <summary>
        /// The number is greater than the number threshold. If fuzzy matching is allowed, the number may also be greater than or equal to the threshold.
        /// </summary>
        Greater_Than,

        /// <summary>
        /// The number is greater than or equal to the number threshold.
        /// </summary>
        Greater_Than_Equals,

        /// <summary>
        /// The number is less than the number threshold. If fuzzy matching is allowed, the number may also be less than or equal to the threshold.
        /// </summary>
        Less_Than,

        /// <summary>
        /// The number is less than or equal to the number threshold.
        /// </summary>
        Less_Than_Equals,

        /// <summary>
        /// The number is equal to the number threshold.
        /// </summary>
        Equals,
    }
}

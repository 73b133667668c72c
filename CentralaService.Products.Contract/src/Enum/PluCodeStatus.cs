namespace CentralaService.Products.Contract.Enum
{
    /// <summary>
    /// Describes status of a pluCode
    /// </summary>
    public enum PluCodeStatus
    {
        /// <summary>
        /// Plu code was created but has not been yet modified by anyone
        /// </summary>
        New = 1,

        /// <summary>
        /// Values are explicit and start at 1, so default(PluCodeStatus), which is 0, is not a
        /// named member.
        /// </summary>
        InUse = 2,

        /// <summary>
        /// Plu code is scheduled for deleting
        /// </summary>
        ToDelete = 3,

        Deleted = 4
    }
}

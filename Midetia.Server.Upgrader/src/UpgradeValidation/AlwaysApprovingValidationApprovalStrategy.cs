namespace Midetia.Server.Upgrader.UpgradeValidation
{
    /// <summary>
    /// Default validation approval strategy that will approve every component with upgrade registered.
    /// </summary>
    /// <remarks>This class is not intended to be inherited. Instead, implement an IUpgradeValidationApprovalStrategy.</remarks>
    /// <see cref="UpgradeValidationModule"/>
    internal class AlwaysApprovingValidationApprovalStrategy : IUpgradeValidationApprovalStrategy
    {
        #region Implementation of IUpgradeValidationApprovalStrategy

        /// <summary>
        /// Approves every component, so the validator checks all of them.
        /// </summary>
        public bool CanUpgradeComponentBeValidated(string upgradeComponentName)
        {
            return true;
        }

        #endregion
    }
}

namespace Ralmezo.OTS.Common.DTO.RiskManagement
{
    /// <summary>
    /// GlobalAnchorCurrency stays "USD" unless configuration sets another value.
    /// </summary>
    public sealed class RiskManagementOptions
    {
        /// <summary>
        /// The asset used as intermediate stepping stone to connect pairs without direct venue links.
        /// </summary>
        public string GlobalAnchorCurrency { get; set; } = "USD";
    }
}

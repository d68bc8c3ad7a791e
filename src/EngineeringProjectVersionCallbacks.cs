/*
 * Answers project-version callbacks with fixed results. It adds no extra version data, reports
 * every tool as compatible with a null message, and keeps no state from the facade passed to its
 * constructor.
 */
using JaldeMex.ProductManager.Common.Components;
using JaldeMex.ProductManager.Common.EngineeringProjectVersion;

namespace JaldeMex.Programming.Facade
{
    public class EngineeringProjectVersionCallbacks : IEngineeringProjectVersionCallbacks
    {
        public EngineeringProjectVersionCallbacks(IComponentFacade componentFacade)
        {
        }

        public CompatibilityResult DetermineToolCompatibility(string name, IToolInformation toolInformation, out string message)
        {
            message = null;
            // This tool adds no version data of its own, so no tool is refused.
            return CompatibilityResult.Compatible;
        }

        #region IEngineeringProjectVersionCallbacks Members


        public string GetAdditionalToolEngineeringProjectVersionData()
        {
            return "";
        }

        #endregion
    }
}

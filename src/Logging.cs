using JaldeMex.ProductManager.Common;
using JaldeMex.ProductManager.Common.Logging;

namespace JaldeMex.Programming.Facade
{
    /// <summary>
    /// Create a a static instance to log the main Application (in Product Manager) with the toolname "Facade"
    /// </summary>
    public static class Logging
    {
        #region Ctors

        /// <summary>
        /// Runs on the first use of Logger, so the product manager must already exist. If it
        /// throws, the type fails to initialise and every later use of Logger throws for the rest
        /// of the application domain.
        /// </summary>
        static Logging()
        {
            Logger = ProductManagerInstances.ProductManager.LogManager.GetLogger("Facade");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public static ILogger Logger { get; private set; }
        #endregion
    }
}

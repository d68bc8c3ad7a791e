using System.Drawing;
using JaldeMex.ProductManager.Common.Components;
using System.Reflection;
using System.IO;

namespace JaldeMex.Programming.Facade
{
    /// <summary>
    /// Describes the Logic Builder withing the main application Logic Builder. The icon for splash screen are theire defined.
    /// </summary>
    public class ComponentDescription : IComponentDescription
    {
        /// <summary>
        /// Return the name expressed as StringFile
        /// </summary>
        public string Name
        {
            get { return "Logic Builder"; }
        }
        /// <summary>
        /// Return the name shown in the "?" in the Logic Builder menu
        /// </summary>
        public string DisplayName
        {
            get { return "Logic Builder"; }
        }
        /// <summary>
        /// Return the small icon
        /// </summary>
        public Icon SmallIcon
        {
            get
            {
                // Each read builds a new Icon that the caller owns. The resource name must match
                // the embedded file; a wrong name yields a null stream and the Icon constructor
                // then fails.
                using (Stream iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("JaldeMex.Programming.Facade.App.ico"))
                {
                    // Asks the multi-size .ico for its 16 x 16 image; the large icon asks for 32 x
                    // 32.
                    return new Icon(iconStream, 16, 16);
                }
            }
        }

        /// <summary>
        /// Return the Large icon
        /// </summary>
        public Icon LargeIcon
        {
            get
            {
                using (Stream iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("JaldeMex.Programming.Facade.App.ico"))
                {
                    return new Icon(iconStream, 32, 32);
                }
            }
        }

        public InitializationPriorities InitializationPrority
        {
            get { return InitializationPriorities.FACADE; }
        }

        /// <summary>
        /// Return the licence key associated to the Olymp package used to calculated Project Licence
        /// </summary>
        public string LicensingProtectionData
        {
            // Features are separated by '|' and each feature is a comma list of Key=Value pairs.
            // This string holds two entries, one per environment.
            get
            {
                //Must return as multiple lines string format to use with PMManager and LicenseManager (Version 4.2)
                return "FeatureName=SOM_NAC_Startup,FeatureVersion=4.1,Environment=SOM" +
                                "|FeatureName=SOM_MAC_Startup,FeatureVersion=4.0,Environment=SOMM";
            }
        }
    }
}

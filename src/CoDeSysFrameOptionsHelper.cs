/*
 * Stores a frame window's bounds and state as strings under one option subkey, and falls back to
 * defaults when nothing is stored. Each property getter or setter opens the subkey again through
 * OptionKey. Values pass through TypeConverters in invariant form, so the stored text does not
 * depend on the user's culture. Without a stored string value, Bounds reads as a 640 by 480
 * rectangle at 0,0 and State as Normal.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using _3S.CoDeSys.Core.Options;

namespace JaldeMex.Programming.Facade
{
    /// <summary>
    /// Option keys of the frame window (bounds and state).
    /// </summary>
    public abstract class CoDeSysFrameOptionsHelper
    {
        private const string BOUNDS = "Bounds";
        private const string STATE = "State";
        private const string SUB_KEY = "{43A005DA-6767-4f31-A2AA-9F3ED00E9D8C}";

        protected CoDeSysFrameOptionsHelper()
          : base()
        {

        }

        public static Rectangle Bounds
        {
            get
            {
                // HasValue is checked against the string type, so a missing value or one stored as
                // another type both give the default rectangle.
                return OptionKey.HasValue(BOUNDS, typeof(string))
                    ? ((Rectangle)RECTANGLE_CONVERTER.ConvertFromInvariantString((string)OptionKey[BOUNDS]))
                    : new Rectangle(0, 0, 640, 480);
            }
            set { OptionKey[BOUNDS] = RECTANGLE_CONVERTER.ConvertToInvariantString(value); }
        }

        private static IOptionKey OptionKey
        {
            // The subkey is looked up on every access and never cached, so each read or write goes
            // straight to the option storage.
            get { return APEnvironment.OptionStorage.GetRootKey((OptionRoot)4).CreateSubKey(SUB_KEY); }
        }

        public static FormWindowState State
        {
            get
            {
                return OptionKey.HasValue(STATE, typeof(string))
                    ? ((FormWindowState)FORMWINDOWSTATE_CONVERTER.ConvertFromInvariantString((string)OptionKey[STATE]))
                    : FormWindowState.Normal;
            }
            set { OptionKey[STATE] = FORMWINDOWSTATE_CONVERTER.ConvertToInvariantString(value); }
        }

        /// <summary>
        /// These static converters are set up before any static member of the class is first used,
        /// so the properties can always rely on them.
        /// </summary>
        private static readonly TypeConverter FORMWINDOWSTATE_CONVERTER = TypeDescriptor.GetConverter(typeof(FormWindowState));
        private static readonly TypeConverter RECTANGLE_CONVERTER = TypeDescriptor.GetConverter(typeof(Rectangle));
    }
}

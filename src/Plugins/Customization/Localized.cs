/*
 * Holds the fixed English texts of the customization code: the messages of the library safety
 * check and the caption, question and button labels of the safety dialog.
 */
namespace JaldeMex.M_SolutionDesigner.Customization
{
    internal static class Localized
    {
        #region Safety check

        /// <summary>
        /// The {0} placeholder must be filled with one argument before this text is shown.
        /// </summary>
        internal static readonly string MSG_LibraryFile = "The catalog of obsolete libraries '{0}' is missing or cannot be read.";
        internal static readonly string MSG_OutdatedLibrary = "This library version has a known safety issue. Update the library.";

        #endregion

        #region Safety dialog

        internal static readonly string SafetyDialog_Caption = "Safety warning";
        internal static readonly string SafetyDialog_Text = "Going online lets you change the running controller and the machine it drives. Make sure that no person or equipment is at risk. Continue?";
        internal static readonly string SafetyDialog_OK = "OK";
        internal static readonly string SafetyDialog_Cancel = "Cancel";

        #endregion
    }
}

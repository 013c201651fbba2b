/*
 * Answers the host's OEM customization queries for five fixed section/key pairs from MSDConst and
 * reports nothing for any other pair. HasValue and GetValue accept the same five pairs. GetValue
 * returns null for anything else. Returned values mix types (a form, strings and booleans), so the
 * caller must know which type each pair yields.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using JaldeMex.M_SolutionDesigner.Constants;
using System.Windows.Forms;

namespace JaldeMex.M_SolutionDesigner.Customization
{
    [TypeGuid("{BEE5E0DC-3B6C-48b5-898E-20DD47D465B6}")]
    class MSDCustomExt : IOEMCustomizationProvider
    {
        /// <summary>
        /// Created once when the provider is constructed, and the same instance is returned on
        /// every matching query.
        /// </summary>
        private Form safetyDialog = new SafetyDialog();
      

        #region IOEMCustomizationProvider Members

        /// <summary>
        /// Both strings are compared with ordinal, case-sensitive equality. Example: ("OnlineHelp",
        /// "FallbackChmName") returns the fallback help file name, while ("onlinehelp",
        /// "FallbackChmName") falls through to null.
        /// </summary>
        object IOEMCustomizationProvider.GetValue(string stSection, string stKey)
        {
            if (stSection == MSDConst.safetyDialogSection && stKey == MSDConst.safetyDialogKey)
            {
               return safetyDialog;
            }

            if (stSection == MSDConst.optionSection && stKey == MSDConst.optionKey)
            {
                return MSDConst.optionAtStartup;
            }

            // Returns a boxed true for the device section's hide key and a boxed false for the
            // converter's DCF key below.
            if (stSection == MSDConst.deviceSection && stKey == MSDConst.hideUpdateDevice)
            {
                return true;
            }

            if (stSection == MSDConst.convEdsSection && stKey == MSDConst.supportDcfKey)
            {
                return false;
            }

            if (stSection == MSDConst.onlineHelpSection && stKey == MSDConst.fallbackChmNameKey)
            {
                return MSDConst.optionOnlineHelpFallbackChm;
            }

            return null;
        }

        /// <summary>
        /// Keep these branches in step with GetValue. A pair added to only one method makes the
        /// host either read null after HasValue said yes, or never ask for the value.
        /// </summary>
        bool IOEMCustomizationProvider.HasValue(string stSection, string stKey)
        {
            if (stSection == MSDConst.safetyDialogSection && stKey == MSDConst.safetyDialogKey)
            {
                return true;
            }

            if (stSection == MSDConst.optionSection && stKey == MSDConst.optionKey)
            {
                return true;
            }

            if (stSection == MSDConst.deviceSection && stKey == MSDConst.hideUpdateDevice)
            {
                return true;
            }

            if (stSection == MSDConst.convEdsSection && stKey == MSDConst.supportDcfKey)
            {
                return true;
            }

            if (stSection == MSDConst.onlineHelpSection && stKey == MSDConst.fallbackChmNameKey)
            {
                return true;
            }

            return false;
        }

        #endregion

       
    }
}

/*
 * Static helpers for culture selection, a registry-presence check, a language-code mapping and a
 * registry access test. Both culture methods make the same choice. They use the component
 * manager's specific startup culture when the singleton is a ComponentManager2 that does not
 * follow the OS, and otherwise the OS installed UI culture. The access test combines a
 * read-then-write on a per-user language key with a read of the installation mode from the local
 * machine hive.
 */
using Microsoft.Win32;
using JaldeMex.M_SolutionDesigner.Constants;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace JaldeMex.M_SolutionDesigner.Common
{
    static class Helper
    {
        #region Specific Language Startup / MSD Language

        /// <summary>
        /// If the singleton is not a ComponentManager2, the cast yields null and the OS installed
        /// UI culture is returned.
        /// </summary>
        internal static System.Globalization.CultureInfo GetUserSelectedCultureInfo()
        {
            // initialize as real culture default
            System.Globalization.CultureInfo selectedCulture = null;

            // get the component manager
            _3S.CoDeSys.Core.Components.ComponentManager2 ComponentManager =
                    _3S.CoDeSys.Core.Components.ComponentManager.Singleton as _3S.CoDeSys.Core.Components.ComponentManager2;

            if (ComponentManager != null && !ComponentManager.SameStartupCultureAsOS)
            {
                selectedCulture = ComponentManager.SpecificStartupCulture;
            }
            else
            {
                selectedCulture = System.Globalization.CultureInfo.InstalledUICulture;
            }

            return selectedCulture;

        }

        /// <summary>
        /// Makes the same culture choice as GetUserSelectedCultureInfo, then reduces it to that
        /// culture's three-letter Windows language name.
        /// </summary>
        internal static string GetMSDLanguageAsThreeLetterWindowsCode()
        {
            // get the component manager
            _3S.CoDeSys.Core.Components.ComponentManager2 ComponentManager = _3S.CoDeSys.Core.Components.ComponentManager.Singleton as _3S.CoDeSys.Core.Components.ComponentManager2;

            // initialize as real culture default
            CultureInfo selectedCulture = null;

            if (ComponentManager != null && !ComponentManager.SameStartupCultureAsOS)
            {
                selectedCulture = ComponentManager.SpecificStartupCulture;
            }
            else
            {
                selectedCulture = CultureInfo.InstalledUICulture;
            }

            return selectedCulture.ThreeLetterWindowsLanguageName;

        }
        #endregion


        #region VD check
        /// <summary>
        /// True when the subkey under HKEY_LOCAL_MACHINE can be opened. No values are read, and the
        /// using block disposes the key before the result is returned.
        /// </summary>
        internal static bool IsVijeoDesignerInstalled
        {
            get
            {
                using (var vdkey = Registry.LocalMachine.OpenSubKey("Software\\JaldeMex\\Vijeo-Designer\\"))
                {
                    if (vdkey == null)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Maps an input of 4 to 2052 and returns every other value unchanged, for example 1033
        /// stays 1033.
        /// </summary>
        internal static int RegBrickLCID(int lcid)
        {
            if (lcid == 4)
            {
                return 2052;
            }
            return lcid;
        }
        #endregion

        #region rights_lang
        internal static bool userAccessRightsOk()
        {
            bool userAccessRightsOk = false;
            bool UIcultureOk = false;

            // Verify that per user language exists
            Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            try
            {
                var languageKeyHKCU = String.Format("HKEY_USERS\\.DEFAULT\\SOFTWARE\\JaldeMex\\{0}\\{1}\\Language\\Preferred"
                    , MSDConst.prodName
                    , MSDConst.prodVers);

                // Registry.GetValue returns null when the key is absent, and the cast to int then
                // throws. When the key exists but the value does not, it returns the -1 default.
                int LCIDvalue = (int)Registry.GetValue(languageKeyHKCU, "LCID", -1);

                // Writing the value back, even -1, tests whether this process may write under the
                // key. Any exception leaves UIcultureOk false.
                Registry.SetValue(languageKeyHKCU, "LCID", LCIDvalue);
                UIcultureOk = true;
            }
            catch
            {
                UIcultureOk = false;
            }

            //Verify Use installation mode (All users or current user

            try
            {
                var utilizationKeyHKLM = String.Format("HKEY_LOCAL_MACHINE\\SOFTWARE\\JaldeMex\\{0}\\{1}\\Install"
                    , MSDConst.prodName
                    , MSDConst.prodVers);

                // The default is returned when the value is absent. If the whole key is absent,
                // GetValue returns null, which fails the comparison below.
                var installationMode = (string)Registry.GetValue(utilizationKeyHKLM, "UserInstallation", "noUserInstallation");

                if (installationMode == "noUserInstallation")
                {
                    userAccessRightsOk = true;
                }
                else
                {
                    userAccessRightsOk = false;
                }
            }
            catch
            {
                userAccessRightsOk = false;
            }

            // The result is false in only one case: the write test failed and the mode read back
            // as "noUserInstallation". Example: the write succeeds, so true is returned whatever
            // the mode is.
            return UIcultureOk || !userAccessRightsOk;
        }
        #endregion
    }
}

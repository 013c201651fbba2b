/*
 * Shared constants with no logic. They cover GUIDs for host command categories, commands, services
 * and factories, plus switch and command-line option names and frame identifiers. They also hold
 * ini section, key and value strings answered by MSDCustomExt, license part codes, and the product
 * name and version used to build registry paths. Each value is compared or looked up elsewhere by
 * exact equality, so editing one changes every match that depends on it.
 */
using System;

namespace JaldeMex.M_SolutionDesigner.Constants
{
    public class MSDConst
    {
        #region GUI constants

        /// <summary>
        /// A relative subkey path with no hive in the string, so the caller must choose the hive.
        /// </summary>
        public const string regSubKey = "Software\\JaldeMex\\SoMachine";

        /// <summary>
        /// These GUIDs are compared against identifiers held by the host, so altering a digit
        /// breaks the match rather than creating a new category.
        /// </summary>
        public static readonly Guid GUID_HELPCOMMANDCATEGORY = new Guid("{ab91ad5b-a221-457b-b0a7-04dec62342cb}");
        public static readonly Guid GUID_ONLINEHELPSERVICE = new Guid("{EF0330CE-5108-4f66-BA7A-100F9D4AF87D}");

        public static readonly Guid GUID_VIEWCOMMANDCATEGORY = new Guid("{7550CC92-8A35-4635-A6A8-7B1882215928}");
        
        public static readonly Guid GUID_BUILDCOMMANDCATEGORY = new Guid("{414200ce-c35b-4217-93a1-2d86f73732b0}");
        public static readonly Guid GUID_ONLINECOMMANDCATEGORY = new Guid("{8ddbe3c7-2966-4ba9-a27b-7db46265241d}");

        public static readonly Guid GUID_FILECOMMANDCATEGORY = new Guid("{933fd0d8-81ea-4955-b480-24146f7ddd40}");
        public static readonly Guid GUID_FILEOPENCOMMAND = new Guid("{9D09E965-6254-46fd-9C21-B27FD2E97B52}");
        /// <summary>
        /// CustomizedFilePickListCommand.OriginalCommandGuid returns this value to select the list
        /// command it replaces.
        /// </summary>
        public static readonly Guid GUID_FILEPICKLISTCOMMAND = new Guid("{6CD635DE-B047-4402-8EF2-973AA9C415DF}");

        /// <summary>
        /// MSDPrepTest.StopGateway passes this to ComponentManager.CreateInstance and casts the
        /// result to IPreferencesService.
        /// </summary>
        public static readonly Guid GUID_PREFERENCESSERVICE = new Guid("{E4A8AD33-50A5-4004-8A57-FF7060AC290B}");

		public static readonly Guid GUID_FUNCTIONALTESTCOMMANDCATEGORY = new Guid("{B011F403-5BA2-4478-965E-86011575EFE8}");

        public static readonly Guid GUID_COMPILERMESSAGECATEGORY = new Guid("{97f48d64-a2a3-4856-b640-75c046e37ea9}");

        #endregion


        #region Switches

        /// <summary>
        /// Switch names kept as plain strings, so any lookup must match their spelling and case
        /// exactly.
        /// </summary>
        public static readonly string DisableSendUnhandledExceptionSwitchName = "DisableSendUnhandledException";
        public static readonly string ShowFunctionalTestCommandsSwitchName = "ShowFunctionalTestCommands";

		#endregion

        #region Frames and commandline
        /////////////////////////////////////////////////
        // Frames and commandline

        public static readonly string CMDLINE_OPTION_PROFILE = "profile";
        /// <summary>
        /// Command-line option names stored without a leading dash or slash.
        /// </summary>
        public static readonly string CMDLINE_OPTION_FRAME = "frame";
        public static readonly string CMDLINE_OPTION_PROJECT = "project";


        /////////////////////////////////////////////////
        // Frame GUIDs
        public static readonly string MSD_Classic_Frame = "472275C5-CD38-4e4c-88F1-B80FD2B85B97";
        /// <summary>
        /// Frame identifiers are GUID text without braces. The default frame holds the same text as
        /// the new GUI frame, so changing one without the other makes them diverge.
        /// </summary>
        public static readonly string MSD_NewGUI_Frame = "F6B45C5D-7405-433f-AA5C-7678486519DB";
        public static readonly string MSD_Default_Frame = "F6B45C5D-7405-433f-AA5C-7678486519DB";

        // Make sure no profile/frame is selected, so always the SelectFrameDialog is shown. 
        // Later if a SelectFrameDialog is shown this is the default behaviour but the user still can select his profile and don't see the dialog next time!
        public static readonly bool manuallyFrameSelection = true;
        #endregion

        #region Exceptions
        public static readonly string bugReportTitle = "JaldeMex";
        public static readonly string bugReportAddress = "support@vendor.example";

        #endregion


        #region LicenceManager Guid
        /// <summary>
        /// GUID identifying the license manager component.
        /// </summary>
        public static readonly Guid GUID_MSDLicenseManager = new Guid("{A7BCB594-CE11-480c-86BB-F33C8186B854}");
        #endregion


        #region Startup

        //ini sections
        public static readonly string safetyDialogSection = "OnlineConnection";
        /// <summary>
        /// Each section name only matches in MSDCustomExt together with its paired key below, and
        /// both are compared case-sensitively.
        /// </summary>
        public static readonly string optionSection = "OptionStorage";
        public static readonly string deviceSection = "DeviceObject";
        public static readonly string convEdsSection = "EDSConverter";
        public static readonly string onlineHelpSection = "OnlineHelp";
        public static readonly string frameSection = "Frame";

        //ini keys
        public static readonly string safetyDialogKey = "SafetyPopup";
        /// <summary>
        /// A root placeholder plus a GUID path. MSDCustomExt compares this whole string exactly, so
        /// it must equal the host's request character for character.
        /// </summary>
        public static readonly string optionKey = "<UserRoot>/{A45C4DEC-304A-491c-BB07-0413896AA152}/AtStartup2";
        public static readonly string profileEquationKey = "ProfileEqualityComparer";
        public static readonly string hideUpdateDevice = "HideUpdateDeviceRadioButton";
        public static readonly string supportDcfKey = "IsDCFSupported";
        public static readonly string onlineHelpRootChmKey = "ChmName";
        /// <summary>
        /// Key names are used exactly as written, including their current spelling.
        /// </summary>
        public static readonly string omitShourtcutHandlingKey = "OmitShortcutHandling";
        public static readonly string contextSensitiveOnlineHelpKey = "ContextSensitiveOnlineHelp";
        public static readonly string fallbackChmNameKey = "FallbackChmName";
        

        //ini values
        public static readonly string optionAtStartup = "ShowEmptyEnvironment";
        /// <summary>
        /// MSDCustomExt returns this as the fallback help file name for the OnlineHelp section.
        /// </summary>
        public static readonly string optionOnlineHelpFallbackChm = "CoDeSys.chm";
        #endregion

        #region Licenses
        /// <summary>
        /// Starts with a backslash, so it can be appended directly to a directory path without
        /// adding a separator.
        /// </summary>
        public static readonly string lmPath = "\\..\\..\\Registration\\RegistrationWizard.exe";
        /// <summary>
        /// License part codes are opaque literals, and this class does not interpret them.
        /// </summary>
        public static readonly string TRIAL_PN = "MSDCHNSFNV30"; //Trial

        public static readonly string RECOMMANDED_SINGLE_PN = "MSDCHNLRUA";
        public static readonly string RECOMMANDED_TEAM_PN = "MSDCHNLRTA";
        public static readonly string MANDATORY_SINGLE_PN = "MSDCHNLMUA";
        public static readonly string MANDATORY_TEAM_PN = "MSDCHNLMTA";
        public static readonly string SOMA_SOEXT_SINGLE_PN = "MSDCHLLMUV30S0";
        public static readonly string SOMA_SOEXT_TEAM_PN = "MSDCHLLMTV30S0";
        #endregion

        #region Installation
        
        /// <summary>
        /// Helper.userAccessRightsOk inserts these two values as consecutive path segments, ending
        /// in Language\Preferred under HKEY_USERS\.DEFAULT and in Install under HKEY_LOCAL_MACHINE.
        /// </summary>
        public static readonly string prodName = "SoMachine";
        public static readonly string prodVers = "03.00";

        #endregion

        #region COMMUNICATION SETTINGS

        /// <summary>
        /// Factory GUID for the communication settings editor.
        /// </summary>
        public static readonly Guid GUID_CommunicationEditorFactory = new Guid("{9b787fc7-e6d5-4af3-9317-ee531a45193e}");

        #endregion

        #region VIJEO_DESIGNER

        //used as parameter for call to VD
        public static readonly string VijeoDesignerInterfaceMode = "Product=MSD,Version=3.0";
        #endregion

        #region HMI
        // HMI ObjectFactory
		public static readonly Guid GUID_HMIApplicationObjectFactory = new Guid("{CC74BDC2-657E-4bea-9CC3-BB4DA66C41E4}");

		// HMI ObjectEditorFactory
		public static readonly Guid GUID_HMIApplicationObjectEditorFactory = new Guid("{099E35BF-0463-4f14-A2B2-5953644CA973}");

		// HMIApplicationObject
		public static readonly Guid GUID_HMIApplicationObject = new Guid("{89685703-4AE7-4ed9-BA93-213865C66CEF}");

        // Device type of HMI target
        public static readonly string HMI_DeviceType = "4101";

        // TargetId of the Generic HMI target
        public static readonly string HMI_GenericTargetId = "101A 0001";

        // TargetId of the Combo HMI target (Generic Magelis HMI + Magelis XBT GK)
        public static readonly string HMI_ComboTargetId = "101A 0002";

        // Version used for Generic HMI target
        public static readonly string HMI_GenericTargetVersion = "3.1.0.1";

        // Version used for Combo HMI target
        public static readonly string HMI_ComboTargetVersion = "3.1.0.1";

        // AttributeKey for the HMIType attribute (Magelis XBT GK, STU)
        public static readonly string HMI_Type_AttributeKey = "M_SolutionDesigner:HMIType";

        //AttributeKey for the CreatedByVijeoDesigner attribute
        public static readonly string HMI_CreatedByVijeoDesigner = "M_SolutionDesigner:CreatedByVijeoDesigner";

        #endregion


        #region BUILD/REBUILD

        /// <summary>
        /// Build switch names, kept as strings like the other switch names above.
        /// </summary>
        public static readonly string AddCrossReferenceContentSwitchName = "AddCrossReferenceContent";
        public static readonly string AddSymbolFilesContentSwitchName = "AddSymbolFilesContent";
        public static readonly string AddEventTraceSwitchName = "AddEventTrace";
        public static readonly string AddEventTraceCallStackSwitchName = "AddEventTraceCallStack";

        #endregion
    }
}

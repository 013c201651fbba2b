/*
 * Exercises the plug-in's OEM customization provider, read by section and key, including its
 * safety dialog. It also covers the handlers hooked on engine initialization and exit, which
 * switch one toolbar on under both option roots and read the preferences service once. Last come
 * the Helper methods that choose the user interface culture and look in the registry. A counting
 * spy takes the preferences service's place when its assembly is loaded.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Options;
using JaldeMex.M_SolutionDesigner.Common;
using Microsoft.Win32;
using SoMachine.Plugin.Interfaces;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace JaldeMex.M_SolutionDesigner.Tests
{
    // answers for SoMachine's preferences service and counts how often it is asked
    [TypeGuid("{E4A8AD33-50A5-4004-8A57-FF7060AC290B}")]
    public class PreferencesSpy : IPreferencesService
    {
        /// <summary>
        /// Static, so the count survives however many spy instances get created.
        /// </summary>
        public static int Asked;

        public bool StopGatewayOnExit
        {
            get
            {
                Asked++;
                return true;
            }
        }
    }

    public class CustomizationTests
    {
        private static readonly Guid MSDCustomExtGuid = new Guid("{BEE5E0DC-3B6C-48b5-898E-20DD47D465B6}");
        private const string BarManagerKey = "{43A005DA-6767-4f31-A2AA-9F3ED00E9D8C}";

        private static IOEMCustomizationProvider CreateProvider()
        {
            TestHost.Start("");
            return (IOEMCustomizationProvider)ComponentManager.Singleton.CreateInstance(MSDCustomExtGuid);
        }

        // shows the dialog as the host does and presses the given button once it is up
        private static DialogResult Answer(Form dialog, IButtonControl button)
        {
            // VisibleChanged fires both on showing and on closing, hence the Visible check.
            // BeginInvoke posts the click so it runs inside the modal loop that ShowDialog starts;
            // a direct click during the event would come before that loop.
            EventHandler press = new EventHandler((sender, e) =>
            {
                if (dialog.Visible)
                {
                    dialog.BeginInvoke(new MethodInvoker(button.PerformClick));
                }
            });
            dialog.VisibleChanged += press;
            try
            {
                return dialog.ShowDialog();
            }
            finally
            {
                // Removed so that showing the same dialog again does not queue two clicks; the
                // safety popup test shows one dialog twice.
                dialog.VisibleChanged -= press;
            }
        }

        [Fact]
        public void ProviderGivesTheOEMValues()
        {
            IOEMCustomizationProvider provider = CreateProvider();
            object[][] values = new[]
            {
                new object[] { "OptionStorage", "<UserRoot>/{A45C4DEC-304A-491c-BB07-0413896AA152}/AtStartup2", "ShowEmptyEnvironment" },
                new object[] { "DeviceObject", "HideUpdateDeviceRadioButton", true },
                new object[] { "EDSConverter", "IsDCFSupported", false },
                new object[] { "OnlineHelp", "FallbackChmName", "CoDeSys.chm" },
            };

            foreach (object[] value in values)
            {
                Assert.True(provider.HasValue((string)value[0], (string)value[1]));
                Assert.Equal(value[2], provider.GetValue((string)value[0], (string)value[1]));
            }
            Assert.True(provider.HasValue("OnlineConnection", "SafetyPopup"));
            Assert.IsAssignableFrom<Form>(provider.GetValue("OnlineConnection", "SafetyPopup"));
            // A key the provider lacks reports false, and GetValue gives null for it rather than
            // throwing.
            Assert.False(provider.HasValue("OnlineHelp", "ChmName"));
            Assert.Null(provider.GetValue("OnlineHelp", "ChmName"));
        }

        [Fact]
        public void SafetyPopupGoesOnWithOKAndStopsWithCancel()
        {
            Form dialog = (Form)CreateProvider().GetValue("OnlineConnection", "SafetyPopup");

            // A modal dialog closed by its result is hidden, not disposed, so the same form can be
            // shown again for the cancel case.
            Assert.Equal(DialogResult.OK, Answer(dialog, dialog.AcceptButton));
            Assert.Equal(DialogResult.Cancel, Answer(dialog, dialog.CancelButton));
        }

        [Fact]
        public void ToolbarIsMadeVisibleWhenTheEngineIsInitialized()
        {
            TestHost.Start("");
            // Both bars start hidden. Afterwards only the first bar must read True, so the handler
            // switches one bar by its guid and leaves the others as stored.
            string bars = "<BarManager><Bar Guid=\"a4ccc737-272e-4c3c-a8c3-4349f259d809\" Visible=\"False\" /><Bar Guid=\"6f1a0c51-3c24-4b7e-9d2e-0b8c1d3e5f70\" Visible=\"False\" /></BarManager>";
            OptionRoot[] roots = new[] { OptionRoot.User, OptionRoot.DeviceUser };
            foreach (OptionRoot root in roots)
            {
                SystemInstances.OptionStorage.GetRootKey(root).CreateSubKey(BarManagerKey)["BarManager"] = bars;
            }

            // Initialize only raises Initialized, so any rewrite checked below comes from a
            // handler the plug-in hooked on that event.
            SystemInstances.Engine.Initialize();

            foreach (OptionRoot root in roots)
            {
                XElement barManager = XElement.Parse((string)SystemInstances.OptionStorage.GetRootKey(root).OpenSubKey(BarManagerKey)["BarManager"]);
                Assert.Equal(new[] { "True", "False" }, barManager.Elements().Select(bar => bar.Attribute("Visible").Value));
            }
        }

        [Fact]
        public void PreferencesAreAskedWhenTheEngineExits()
        {
            TestHost.Start("", true);
            ComponentManager.Singleton.LoadPlugIn(typeof(PreferencesSpy).Assembly);
            // Reset just before Exit, so reads from other tests in the same process are not
            // counted; exactly one read is expected.
            PreferencesSpy.Asked = 0;

            SystemInstances.Engine.Exit();

            Assert.Equal(1, PreferencesSpy.Asked);
        }

        [Fact]
        public void LanguageIsTheStartupCultureUnlessItIsTheOSCulture()
        {
            TestHost.Start("");
            // The cast holds only if the host was built as a ComponentManager2. Its constructor
            // sets SameStartupCultureAsOS to true, so the first checks expect the installed
            // culture.
            ComponentManager2 host = (ComponentManager2)ComponentManager.Singleton;
            Assert.Equal(CultureInfo.InstalledUICulture, Helper.GetUserSelectedCultureInfo());
            Assert.Equal(CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName, Helper.GetMSDLanguageAsThreeLetterWindowsCode());

            host.SameStartupCultureAsOS = false;
            host.SpecificStartupCulture = new CultureInfo("de-DE");

            // The change made after the first checks shows up here, so Helper must read the host's
            // settings on each call; de-DE has the three-letter Windows name DEU.
            Assert.Equal("de-DE", Helper.GetUserSelectedCultureInfo().Name);
            Assert.Equal("DEU", Helper.GetMSDLanguageAsThreeLetterWindowsCode());
        }

        [Fact]
        public void InstallationHelpersReadTheRegistry()
        {
            Assert.Equal(2052, Helper.RegBrickLCID(4));
            Assert.Equal(1033, Helper.RegBrickLCID(1033));
            Assert.False(Helper.IsVijeoDesignerInstalled);

            // Only the key's existence matters, so its handle is closed at once. Writing under
            // HKEY_LOCAL_MACHINE needs the rights to do so. The finally block removes the key even
            // when the assertion fails, so later runs again start without it.
            Registry.LocalMachine.CreateSubKey("Software\\JaldeMex\\Vijeo-Designer").Close();
            try
            {
                Assert.True(Helper.IsVijeoDesignerInstalled);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKey("Software\\JaldeMex\\Vijeo-Designer");
            }
        }
    }
}

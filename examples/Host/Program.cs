// The example host: does with the plug-in, on the stand-in host in stubs/, what CODESYS/SoMachine does, and prints what the host would show.
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Messages;
using _3S.CoDeSys.Core.Options;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.LibManObject;
using JaldeMex.M_SolutionDesigner.Constants;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace JaldeMex.M_SolutionDesigner.Example
{
    /// <summary>
    /// Runs the plug-in through the host's lifecycle in a fixed order: load, create system
    /// instances, build a project, initialize, compile, query commands and OEM values, go online,
    /// then exit. Each step relies on the state left by the steps before it.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment, which the modal safety dialog shown
        /// further down depends on.
        /// </summary>
        [STAThread]
        static void Main()
        {
            #region 1. Start: load the plug-in from the program's own folder

            // BaseDirectory is the folder of the running executable, so the plug-in DLL must sit
            // next to it. Assembly.LoadFrom throws if the file is not there.
            string rootFolder = AppDomain.CurrentDomain.BaseDirectory;
            ComponentManager2 host = new ComponentManager2(rootFolder);
            host.LoadPlugIn(Assembly.LoadFrom(Path.Combine(rootFolder, "JaldeMex.M_SolutionDesigner.dll")));

            #endregion

            #region 2. System instances and a small project

            // The SystemInstances members used below must be created here first.
            host.InstanceFactory.CreateSystemInstances();
            // The project id 1 ties the primary project to every object added after it.
            int project = 1;
            SystemInstances.Engine.Projects.PrimaryProject = new Project(project);
            // The device and the project-level library manager get Guid.Empty as their parent,
            // while the application is added under the device's Guid. The device Guid is also used
            // later to get the online device.
            Guid device = SystemInstances.ObjectMgr.AddObject(project, Guid.Empty, new Device());
            SystemInstances.ObjectMgr.AddObject(project, Guid.Empty, new LibraryManager(
                new ManagedLibManItem(new ManagedLibrary("Standard", "System", "3.5.9.0")),
                new ManagedLibManItem(new ManagedLibrary("Util", "System", "3.5.9.0")),
                new ManagedLibManItem(new ManagedLibrary("CAA Types", "CAA Technical Workgroup", "3.5.8.0"))));
            // A plain object serves as the application because only its Guid is used here. That
            // Guid is the parent of the second library manager and the target of Compile.
            Guid application = SystemInstances.ObjectMgr.AddObject(project, device, new object());
            // This library manager holds a placeholder item, while the project-level manager holds
            // only managed items.
            SystemInstances.ObjectMgr.AddObject(project, application, new LibraryManager(
                new PlaceholderLibManItem(new ManagedLibrary("IoStandard", "System", "3.5.8.0"))));

            // Both bars in this user option value are set invisible before Initialize. Printing
            // the value after Initialize shows any change made during initialization.
            IOptionKey bars = SystemInstances.OptionStorage.GetRootKey(OptionRoot.User).CreateSubKey("{43A005DA-6767-4f31-A2AA-9F3ED00E9D8C}");
            bars["BarManager"] = "<BarManager><Bar Guid=\"a4ccc737-272e-4c3c-a8c3-4349f259d809\" Visible=\"False\" /><Bar Guid=\"6f1a0c51-3c24-4b7e-9d2e-0b8c1d3e5f70\" Visible=\"False\" /></BarManager>";

            #endregion

            #region 3. Engine initialized

            // Initialize comes after the project and options exist, so code reacting to it already
            // sees them.
            SystemInstances.Engine.Initialize();
            Console.WriteLine("User BarManager: " + bars["BarManager"]);

            #endregion

            #region 4. Compile

            SystemInstances.LanguageModelMgr.Compile(application);
            // The messages produced by Compile are read afterwards from the shared message
            // storage.
            IMessage[] messages = SystemInstances.MessageStorage.GetMessages();
            Console.WriteLine("Compile: {0} message(s)", messages.Length);
            foreach (IMessage message in messages)
            {
                Console.WriteLine("  {0}: {1}", message.Severity, message.Text);
            }

            #endregion

            #region 5. Customized commands

            // CreateInstance returns an object, so each cast throws if the created component lacks
            // the interface.
            ICustomizedStandardCommand saveSendArchive = (ICustomizedStandardCommand)host.CreateInstance(new Guid("{DE26164C-DF3C-4117-A705-7B7CDA859F34}"));
            Command archiveCommand = new Command { Name = "Save/Send archive", Enabled = true, Visible = true };
            ICustomizedListCommand filePickList = (ICustomizedListCommand)host.CreateInstance(new Guid("{03656F1B-7159-4b30-AC63-D39725CB7DD2}"));
            Command recentFiles = new Command { Name = "Recent projects", Enabled = true, Visible = true };
            // The archive command's enabled state is printed here while offline and again after
            // Connect. Comparing the two outputs shows whether going online changes it.
            Console.WriteLine("Save/Send archive enabled: {0}", saveSendArchive.GetEnabled(archiveCommand));
            Console.WriteLine("File pick list visible: {0}, enabled: {1}, subcommands: {2}",
                filePickList.IsVisible(false, recentFiles), filePickList.GetEnabled(recentFiles), filePickList.GetSubcommands(recentFiles).Length);

            #endregion

            #region 6. OEM values, then online behind the safety popup

            IOEMCustomizationProvider provider = (IOEMCustomizationProvider)host.CreateInstance(new Guid("{BEE5E0DC-3B6C-48b5-898E-20DD47D465B6}"));
            // Each pair is a section and a key. The printed value uses its ToString form, so the
            // dialog entry shows a type name rather than text.
            string[][] keys = new[]
            {
                new[] { MSDConst.safetyDialogSection, MSDConst.safetyDialogKey },
                new[] { MSDConst.optionSection, MSDConst.optionKey },
                new[] { MSDConst.deviceSection, MSDConst.hideUpdateDevice },
                new[] { MSDConst.convEdsSection, MSDConst.supportDcfKey },
                new[] { MSDConst.onlineHelpSection, MSDConst.fallbackChmNameKey },
            };
            foreach (string[] key in keys)
            {
                Console.WriteLine("OEM [{0}] {1} = {2}", key[0], key[1], provider.GetValue(key[0], key[1]));
            }

            // The cast fails unless the provider returns a Form for this key. ShowDialog blocks
            // until the window closes, and only an OK result connects the device.
            Form safetyPopup = (Form)provider.GetValue(MSDConst.safetyDialogSection, MSDConst.safetyDialogKey);
            if (safetyPopup.ShowDialog() == DialogResult.OK)
            {
                SystemInstances.OnlineMgr.GetOnlineDevice(device).Connect();
                Console.WriteLine("Safety popup: OK, device online. Save/Send archive enabled: {0}", saveSendArchive.GetEnabled(archiveCommand));
            }
            else
            {
                Console.WriteLine("Safety popup: Cancel, staying offline.");
            }

            #endregion

            #region 7. Exit

            // Exit runs last, after every query and the optional connect.
            SystemInstances.Engine.Exit();
            Console.WriteLine("Engine exited; the gateway step has run.");

            #endregion
        }
    }
}

/*
 * Checks two command customizations, each created from its type guid and handed a Command as the
 * original. The archive command turns disabled once a device object is connected, and otherwise
 * passes the original's enabled state, name and execution through. The file pick-list command
 * hides and disables its original, lists no subcommands and never runs it.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.LibManObject;
using JaldeMex.M_SolutionDesigner.Constants;
using System;
using Xunit;

namespace JaldeMex.M_SolutionDesigner.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// CreateInstance looks these guids up among the classes LoadPlugIn registered, and throws
        /// KeyNotFoundException for a guid that no class carries.
        /// </summary>
        private static readonly Guid CustomSaveSendArchiveCmdGuid = new Guid("{DE26164C-DF3C-4117-A705-7B7CDA859F34}");
        private static readonly Guid CustomizedFilePickListCommandGuid = new Guid("{03656F1B-7159-4b30-AC63-D39725CB7DD2}");

        [Fact]
        public void SaveSendArchiveIsDisabledWhileADeviceIsOnline()
        {
            TestHost.Start("");
            Guid device = TestHost.AddObject(Guid.Empty, new Device());
            ICustomizedStandardCommand archive = (ICustomizedStandardCommand)ComponentManager.Singleton.CreateInstance(CustomSaveSendArchiveCmdGuid);

            // GetOnlineDevice creates the entry on first request, so connecting it here is all it
            // takes to put the device online.
            SystemInstances.OnlineMgr.GetOnlineDevice(device).Connect();

            Assert.False(archive.GetEnabled(new Command { Enabled = true }));
        }

        [Fact]
        public void SaveSendArchiveIsTheOriginalCommandWhileNoDeviceIsOnline()
        {
            TestHost.Start("");
            // The connected entry belongs to the library manager, not to the Device, and the
            // command must stay enabled: only a connected device object counts.
            TestHost.AddObject(Guid.Empty, new Device());
            Guid libraryManager = TestHost.AddObject(Guid.Empty, new LibraryManager());
            SystemInstances.OnlineMgr.GetOnlineDevice(libraryManager).Connect();
            ICustomizedStandardCommand archive = (ICustomizedStandardCommand)ComponentManager.Singleton.CreateInstance(CustomSaveSendArchiveCmdGuid);
            Command original = new Command { Name = "Save/Send archive", Enabled = true };
            string[] arguments = new[] { "archive.projectarchive" };

            archive.ExecuteBatch(arguments, original);

            Assert.Equal(new Guid("{8184767e-1ae4-4071-a04d-a7e9d5a678f1}"), archive.OriginalCommandGuid);
            Assert.True(archive.GetEnabled(original));
            Assert.False(archive.GetEnabled(new Command { Enabled = false }));
            Assert.Equal("Save/Send archive", archive.GetName(original));
            // Same rather than Equal: the original must receive the very array that was passed in.
            Assert.Same(arguments, original.ExecutedArguments);
        }

        [Fact]
        public void FilePickListIsHidden()
        {
            TestHost.Start("");
            ICustomizedListCommand pickList = (ICustomizedListCommand)ComponentManager.Singleton.CreateInstance(CustomizedFilePickListCommandGuid);
            // The original is visible and enabled, so the hidden and disabled results come from
            // the customization alone.
            Command original = new Command { Name = "Recent projects", Enabled = true, Visible = true };

            pickList.ExecuteBatch(new[] { "project.project" }, original);

            Assert.Equal(MSDConst.GUID_FILEPICKLISTCOMMAND, pickList.OriginalCommandGuid);
            Assert.False(pickList.IsVisible(false, original));
            Assert.False(pickList.GetEnabled(original));
            Assert.Empty(pickList.GetSubcommands(original));
            // Command sets ExecutedArguments only in ExecuteBatch, so null shows that the batch
            // call never reached the original.
            Assert.Null(original.ExecutedArguments);
        }
    }
}

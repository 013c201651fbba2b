/*
 * Replaces the host's standard save-and-send-archive command. Every member passes straight through
 * to the original command except GetEnabled, which disables the command while any device object in
 * the primary project has a connected online device. The host supplies the original command on
 * each call. The class keeps no state beyond the fixed GUID that tells the host which command it
 * replaces.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.DeviceObject;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

namespace JaldeMex.M_SolutionDesigner.Customization
{
    [TypeGuid("{DE26164C-DF3C-4117-A705-7B7CDA859F34}")]
    class CustomSaveSendArchiveCmd : ICustomizedStandardCommand
    {
        /// <summary>
        /// Identifies the standard command being customized. OriginalCommandGuid returns it so the
        /// host can pair this wrapper with that command.
        /// </summary>
        private static readonly Guid CMD_SAVESENDARCHIVE = new Guid("{8184767e-1ae4-4071-a04d-a7e9d5a678f1}");

        public string[] CreateBatchArguments(bool bInvokedByContextMenu, IStandardCommand originalCommand)
        {
            return originalCommand.CreateBatchArguments();
        }

        public void AddedToUI(ICommand originalCommand)
        {
            originalCommand.AddedToUI();
        }

        public void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // execute the original command
            originalCommand.ExecuteBatch(arguments);
        }

        public string[] GetBatchCommand(ICommand originalCommand)
        {
            return originalCommand.BatchCommand;
        }

        public Guid GetCategory(ICommand originalCommand)
        {
            return originalCommand.Category;
        }

        public string GetDescription(ICommand originalCommand)
        {
            return originalCommand.Description;
        }

        /// <summary>
        /// Walks every object of the primary project, and the first device object with a connected
        /// online device makes the result false. If the scan throws, the exception is swallowed and
        /// the original command's own enabled state decides.
        /// </summary>
        public bool GetEnabled(ICommand originalCommand)
        {
            try
            {
                int primaryProjectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;

                Guid[] allObjects = SystemInstances.ObjectMgr.GetAllObjects(primaryProjectHandle);

                foreach (Guid guid in allObjects)
                {
                    IMetaObjectStub metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(primaryProjectHandle, guid);
                    // Only objects whose type implements IDeviceObject are checked. Other objects
                    // are skipped without asking the online manager.
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType))
                    {
                        IOnlineDevice onlineDevice = SystemInstances.OnlineMgr.GetOnlineDevice(guid);

                        // A null online device is treated like a disconnected one, so the loop
                        // moves on to the next object.
                        if (onlineDevice != null && onlineDevice.IsConnected)
                        {
                            return false;
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached when no connected device was found or the scan threw. Example: a project
            // with two devices, both offline, returns whatever the original command reports.
            return originalCommand.Enabled;
        }

        public System.Drawing.Icon GetLargeIcon(ICommand originalCommand)
        {
            return originalCommand.LargeIcon;
        }

        public string GetName(ICommand originalCommand)
        {
            return originalCommand.Name;
        }

        public System.Drawing.Icon GetSmallIcon(ICommand originalCommand)
        {
            return originalCommand.SmallIcon;
        }

        public string GetToolTipText(ICommand originalCommand)
        {
            return originalCommand.ToolTipText;
        }

        public bool IsVisible(bool bContextMenu, ICommand originalCommand)
        {
            return originalCommand.IsVisible(bContextMenu);
        }

        public Guid OriginalCommandGuid
        {
            get 
            {
                return CMD_SAVESENDARCHIVE;
            }
        }

        public void RemovedFromUI(ICommand originalCommand)
        {
            originalCommand.RemovedFromUI();
        }
    }
}

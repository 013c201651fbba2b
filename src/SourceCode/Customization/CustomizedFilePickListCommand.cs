/*
 * Replaces the list command identified by MSDConst.GUID_FILEPICKLISTCOMMAND with an inert one. It
 * is hidden and disabled, has no subcommands, and has an empty name, description and tooltip, no
 * icons and an empty category. Batch execution does nothing. Only the UI add and remove
 * notifications and the batch command text are still forwarded to the original command.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Components;
using JaldeMex.M_SolutionDesigner.Constants;
using System;
using System.Drawing;

namespace JaldeMex.M_SolutionDesigner.Customization
{
    #region MSD CustomizedFilePickListCommand


    [TypeGuid("{03656F1B-7159-4b30-AC63-D39725CB7DD2}")]
    class CustomizedFilePickListCommand : ICustomizedListCommand
    {
        #region ICustomizedListCommand Members

        /// <summary>
        /// Returns null instead of arguments, because the list exposes no entries that could be
        /// invoked.
        /// </summary>
        public string[] CreateBatchArguments(int nIndex, bool bInvokedByContextMenu, IListCommand originalCommand)
        {
            return null;
        }

        /// <summary>
        /// Returns an empty array rather than null, so code that iterates the entries simply sees
        /// zero items.
        /// </summary>
        public string[] GetSubcommands(IListCommand originalCommand)
        {
            return new string[] { };
        }

        #endregion

        #region ICustomizedCommand Members

        public void AddedToUI(ICommand originalCommand)
        {
            originalCommand.AddedToUI();
        }

        /// <summary>
        /// The arguments are ignored and nothing runs, so a batch call of this command has no
        /// effect.
        /// </summary>
        public void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
        }

        public string[] GetBatchCommand(ICommand originalCommand)
        {
            return originalCommand.BatchCommand;
        }
        public Guid GetCategory(ICommand originalCommand)
        {
            return System.Guid.Empty;
        }

        public string GetDescription(ICommand originalCommand)
        {
            return string.Empty;
        }

        /// <summary>
        /// Together with IsVisible returning false, this keeps the command unusable whatever state
        /// the original command is in.
        /// </summary>
        public bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        public System.Drawing.Icon GetLargeIcon(ICommand originalCommand)
        {
            return null;
        }

        public string GetName(ICommand originalCommand)
        {
            return string.Empty;
        }

        public System.Drawing.Icon GetSmallIcon(ICommand originalCommand)
        {
            return null;
        }

        public string GetToolTipText(ICommand originalCommand)
        {
            return string.Empty;
        }

        public bool IsVisible(bool bContextMenu, ICommand originalCommand)
        {
            return false;
        }

        public Guid OriginalCommandGuid
        {
            get
            {
                return MSDConst.GUID_FILEPICKLISTCOMMAND;
            }
        }

        /// <summary>
        /// Forwarded to match AddedToUI, so the original command sees both halves of its UI
        /// lifecycle.
        /// </summary>
        public void RemovedFromUI(ICommand originalCommand)
        {
            originalCommand.RemovedFromUI();
        }

        #endregion

       
    }

    #endregion
}

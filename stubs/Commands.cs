// Stand-in of the CODESYS/SoMachine host API, so that the plug-in can run here.
// Written from how the plug-in calls it; not the host's own code.
using System;
using System.Drawing;

namespace _3S.CoDeSys.Core.Commands
{
    #region Commands

    /// <summary>
    /// Declares the command contracts: each ICustomizedCommand member takes the original ICommand
    /// beside its own arguments. Command implements both original kinds with settable properties.
    /// IsVisible returns Visible whatever the menu flag. ExecuteBatch only records its arguments in
    /// ExecutedArguments, which stays null until it is called.
    /// </summary>
    public interface ICommand
    {
        string[] BatchCommand { get; }

        Guid Category { get; }

        string Description { get; }

        bool Enabled { get; }

        Icon LargeIcon { get; }

        string Name { get; }

        Icon SmallIcon { get; }

        string ToolTipText { get; }

        bool IsVisible(bool bContextMenu);

        void AddedToUI();

        void RemovedFromUI();

        void ExecuteBatch(string[] arguments);
    }

    public interface IStandardCommand : ICommand
    {
        string[] CreateBatchArguments();
    }

    public interface IListCommand : ICommand
    {
    }

    // a plain original command, for the customizations to wrap
    public class Command : IStandardCommand, IListCommand
    {
        public string[] BatchCommand { get; set; }

        public Guid Category { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }

        public Icon LargeIcon { get; set; }

        public string Name { get; set; }

        public Icon SmallIcon { get; set; }

        public string ToolTipText { get; set; }

        public bool Visible { get; set; }

        public string[] ExecutedArguments { get; private set; }

        public bool IsVisible(bool bContextMenu)
        {
            return Visible;
        }

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        public void ExecuteBatch(string[] arguments)
        {
            ExecutedArguments = arguments;
        }

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }
    }

    #endregion

    #region Customized commands

    public interface ICustomizedCommand
    {
        Guid OriginalCommandGuid { get; }

        void AddedToUI(ICommand originalCommand);

        void RemovedFromUI(ICommand originalCommand);

        void ExecuteBatch(string[] arguments, ICommand originalCommand);

        string[] GetBatchCommand(ICommand originalCommand);

        Guid GetCategory(ICommand originalCommand);

        string GetDescription(ICommand originalCommand);

        bool GetEnabled(ICommand originalCommand);

        Icon GetLargeIcon(ICommand originalCommand);

        string GetName(ICommand originalCommand);

        Icon GetSmallIcon(ICommand originalCommand);

        string GetToolTipText(ICommand originalCommand);

        bool IsVisible(bool bContextMenu, ICommand originalCommand);
    }

    public interface ICustomizedStandardCommand : ICustomizedCommand
    {
        string[] CreateBatchArguments(bool bInvokedByContextMenu, IStandardCommand originalCommand);
    }

    public interface ICustomizedListCommand : ICustomizedCommand
    {
        string[] CreateBatchArguments(int nIndex, bool bInvokedByContextMenu, IListCommand originalCommand);

        string[] GetSubcommands(IListCommand originalCommand);
    }

    #endregion
}

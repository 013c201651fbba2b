// Stand-in of the CODESYS/SoMachine host API, so that the plug-in can run here.
// Written from how the plug-in calls it; not the host's own code.
using _3S.CoDeSys.Core.Components;
using System;
using System.Collections.Generic;

namespace _3S.CoDeSys.Core.Messages
{
    /// <summary>
    /// Keeps messages, options and one preference in memory. AddMessage ignores the category and
    /// keeps arrival order. Root keys and subkeys are made on first use; OpenSubKey gives null for
    /// an unknown key, and reading an unset value throws. StopGatewayOnExit is a static field
    /// shared by all instances, true at start.
    /// </summary>
    public enum Severity
    {
        Error,
        Text
    }

    public interface IMessageCategory
    {
    }

    public interface IMessage
    {
        Guid ObjectGuid { get; }

        long Position { get; }

        short PositionOffset { get; }

        int ProjectHandle { get; }

        Severity Severity { get; }

        short Length { get; }

        string Text { get; }
    }

    [TypeGuid("{97f48d64-a2a3-4856-b640-75c046e37ea9}")]
    public class CompilerMessageCategory : IMessageCategory
    {
    }

    public class MessageStorage
    {
        private readonly List<IMessage> messages = new List<IMessage>();

        public void AddMessage(IMessageCategory category, IMessage message)
        {
            messages.Add(message);
        }

        public IMessage[] GetMessages()
        {
            return messages.ToArray();
        }
    }
}

namespace _3S.CoDeSys.Core.Options
{
    public enum OptionRoot
    {
        User,
        DeviceUser
    }

    public interface IOptionKey
    {
        IOptionKey CreateSubKey(string name);

        IOptionKey OpenSubKey(string name);

        object this[string valueName] { get; set; }
    }

    public class OptionKey : IOptionKey
    {
        private readonly Dictionary<string, IOptionKey> subKeys = new Dictionary<string, IOptionKey>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public IOptionKey CreateSubKey(string name)
        {
            if (!subKeys.ContainsKey(name))
            {
                subKeys.Add(name, new OptionKey());
            }
            return subKeys[name];
        }

        public IOptionKey OpenSubKey(string name)
        {
            IOptionKey subKey;
            subKeys.TryGetValue(name, out subKey);
            return subKey;
        }

        public object this[string valueName]
        {
            get { return values[valueName]; }
            set { values[valueName] = value; }
        }
    }

    public class OptionStorage
    {
        private readonly Dictionary<OptionRoot, IOptionKey> roots = new Dictionary<OptionRoot, IOptionKey>();

        public IOptionKey GetRootKey(OptionRoot root)
        {
            if (!roots.ContainsKey(root))
            {
                roots.Add(root, new OptionKey());
            }
            return roots[root];
        }
    }
}

namespace SoMachine.Plugin.Interfaces
{
    public interface IPreferencesService
    {
        bool StopGatewayOnExit { get; }
    }

    // SoMachine's preferences: StopGatewayOnExit is a user setting, on unless set off
    [TypeGuid("{E4A8AD33-50A5-4004-8A57-FF7060AC290B}")]
    public class PreferencesService : IPreferencesService
    {
        private static bool stopGatewayOnExit = true;

        public bool StopGatewayOnExit
        {
            get { return stopGatewayOnExit; }
            set { stopGatewayOnExit = value; }
        }
    }
}

// Stand-in of the CODESYS/SoMachine host API, so that the plug-in can run here.
// Written from how the plug-in calls it; not the host's own code.
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Messages;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.Core.Options;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace _3S.CoDeSys.Core.Components
{
    #region Attributes

    /// <summary>
    /// Maps type guids to classes and holds named singleton services. Each ComponentManager makes
    /// itself Singleton and loads its own assembly. LoadPlugIn records every [TypeGuid] class, a
    /// later class with the same guid overwriting the earlier one, then builds each
    /// [SystemInterface] class once into InstanceFactory, which replaces any entry of the same name
    /// and raises SystemInstanceCreated. CreateInstance builds a new object on each call and throws
    /// for an unregistered guid, as GetSystemInstance does for an unknown name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TypeGuidAttribute : Attribute
    {
        public TypeGuidAttribute(string guid)
        {
            Guid = new Guid(guid);
        }

        public Guid Guid { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SystemInterfaceAttribute : Attribute
    {
        public SystemInterfaceAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    #endregion

    #region ComponentManager

    public class ComponentManager
    {
        private readonly Dictionary<Guid, Type> types = new Dictionary<Guid, Type>();

        protected ComponentManager(string rootFolder)
        {
            Singleton = this;
            RootFolder = rootFolder;
            InstanceFactory = new InstanceFactory();
            LoadPlugIn(typeof(ComponentManager).Assembly);
        }

        public static ComponentManager Singleton { get; private set; }

        public string RootFolder { get; private set; }

        public InstanceFactory InstanceFactory { get; private set; }

        public object CreateInstance(Guid typeGuid)
        {
            return Activator.CreateInstance(types[typeGuid]);
        }

        // registers the [TypeGuid] types, then creates each [SystemInterface] class once, as the host does at its start
        public void LoadPlugIn(Assembly plugIn)
        {
            foreach (Type type in plugIn.GetTypes())
            {
                TypeGuidAttribute typeGuid = (TypeGuidAttribute)Attribute.GetCustomAttribute(type, typeof(TypeGuidAttribute));
                if (typeGuid != null)
                {
                    types[typeGuid.Guid] = type;
                }
            }
            foreach (Type type in plugIn.GetTypes())
            {
                SystemInterfaceAttribute systemInterface = (SystemInterfaceAttribute)Attribute.GetCustomAttribute(type, typeof(SystemInterfaceAttribute));
                if (systemInterface != null)
                {
                    InstanceFactory.CreateSystemInstance(systemInterface.Name, Activator.CreateInstance(type));
                }
            }
        }
    }

    public class ComponentManager2 : ComponentManager
    {
        public ComponentManager2(string rootFolder) : base(rootFolder)
        {
            SameStartupCultureAsOS = true;
        }

        public bool SameStartupCultureAsOS { get; set; }

        public CultureInfo SpecificStartupCulture { get; set; }
    }

    public class InstanceFactory
    {
        private readonly Dictionary<string, object> systemInstances = new Dictionary<string, object>();

        public event EventHandler SystemInstanceCreated;

        public bool IsSystemInstanceAvailable(string name)
        {
            return systemInstances.ContainsKey(name);
        }

        public object GetSystemInstance(string name)
        {
            return systemInstances[name];
        }

        public void CreateSystemInstance(string name, object instance)
        {
            systemInstances[name] = instance;
            if (SystemInstanceCreated != null)
            {
                SystemInstanceCreated(this, EventArgs.Empty);
            }
        }

        // the host's own services, each registered under its interface's name
        public void CreateSystemInstances()
        {
            CreateSystemInstance(typeof(IEngine).FullName, new Engine());
            CreateSystemInstance(typeof(ILanguageModelManager).FullName, new LanguageModelManager());
            CreateSystemInstance(typeof(ObjectManager).FullName, new ObjectManager());
            CreateSystemInstance(typeof(OnlineManager).FullName, new OnlineManager());
            CreateSystemInstance(typeof(MessageStorage).FullName, new MessageStorage());
            CreateSystemInstance(typeof(OptionStorage).FullName, new OptionStorage());
        }
    }

    #endregion

    #region OEM customization

    public interface IOEMCustomizationProvider
    {
        bool HasValue(string stSection, string stKey);

        object GetValue(string stSection, string stKey);
    }

    #endregion
}

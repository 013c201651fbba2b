// Stand-in of the CODESYS/SoMachine host API, so that the plug-in can run here.
// Written from how the plug-in calls it; not the host's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.CoDeSys.Core.Objects
{
    public interface IMetaObjectStub
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        Guid ParentObjectGuid { get; }

        Guid[] SubObjectGuids { get; }

        Type ObjectType { get; }
    }

    public class MetaObject : IMetaObjectStub
    {
        internal readonly List<Guid> SubObjects = new List<Guid>();

        internal MetaObject(int projectHandle, Guid parentObjectGuid, object obj)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = Guid.NewGuid();
            ParentObjectGuid = parentObjectGuid;
            Object = obj;
        }

        public int ProjectHandle { get; private set; }

        public Guid ObjectGuid { get; private set; }

        public Guid ParentObjectGuid { get; private set; }

        public Guid[] SubObjectGuids
        {
            get { return SubObjects.ToArray(); }
        }

        public Type ObjectType
        {
            get { return Object.GetType(); }
        }

        public object Object { get; private set; }
    }

    // the object tree of the open projects
    public class ObjectManager
    {
        private readonly Dictionary<Guid, MetaObject> objects = new Dictionary<Guid, MetaObject>();

        public Guid AddObject(int projectHandle, Guid parentObjectGuid, object obj)
        {
            MetaObject metaObject = new MetaObject(projectHandle, parentObjectGuid, obj);
            if (parentObjectGuid != Guid.Empty)
            {
                GetObjectToRead(projectHandle, parentObjectGuid).SubObjects.Add(metaObject.ObjectGuid);
            }
            objects.Add(metaObject.ObjectGuid, metaObject);
            return metaObject.ObjectGuid;
        }

        public Guid[] GetAllObjects(int projectHandle)
        {
            return objects.Values.Where(o => o.ProjectHandle == projectHandle).Select(o => o.ObjectGuid).ToArray();
        }

        public bool ExistsObject(int projectHandle, Guid objectGuid)
        {
            MetaObject metaObject;
            return objects.TryGetValue(objectGuid, out metaObject) && metaObject.ProjectHandle == projectHandle;
        }

        public IMetaObjectStub GetMetaObjectStub(int projectHandle, Guid objectGuid)
        {
            return GetObjectToRead(projectHandle, objectGuid);
        }

        public MetaObject GetObjectToRead(int projectHandle, Guid objectGuid)
        {
            if (!ExistsObject(projectHandle, objectGuid))
            {
                throw new ArgumentException("No such object in the project: " + objectGuid);
            }
            return objects[objectGuid];
        }
    }
}

namespace _3S.CoDeSys.Core.Online
{
    public interface IOnlineDevice
    {
        bool IsConnected { get; }

        void Connect();
    }

    // no device to reach here: connecting only marks the device online
    public class OnlineDevice : IOnlineDevice
    {
        public bool IsConnected { get; private set; }

        public void Connect()
        {
            IsConnected = true;
        }
    }

    public class OnlineManager
    {
        private readonly Dictionary<Guid, IOnlineDevice> devices = new Dictionary<Guid, IOnlineDevice>();

        public IOnlineDevice GetOnlineDevice(Guid deviceObjectGuid)
        {
            IOnlineDevice device;
            if (!devices.TryGetValue(deviceObjectGuid, out device))
            {
                device = new OnlineDevice();
                devices.Add(deviceObjectGuid, device);
            }
            return device;
        }
    }
}

namespace _3S.CoDeSys.DeviceObject
{
    public interface IDeviceObject
    {
    }

    public class Device : IDeviceObject
    {
    }
}

namespace _3S.CoDeSys.LibManObject
{
    #region Library manager

    public interface ILibManObject
    {
        ILibManItem[] GetAllLibraries(bool bIncludePlaceholders);
    }

    public class LibraryManager : ILibManObject
    {
        private readonly ILibManItem[] items;

        public LibraryManager(params ILibManItem[] items)
        {
            this.items = items;
        }

        public ILibManItem[] GetAllLibraries(bool bIncludePlaceholders)
        {
            return items.Where(i => bIncludePlaceholders || !(i is IPlaceholderLibManItem)).ToArray();
        }
    }

    #endregion

    #region Items

    public interface ILibManItem
    {
    }

    public interface IManagedLibManItem : ILibManItem
    {
        IManagedLibrary ManagedLibrary { get; }
    }

    public interface IPlaceholderLibManItem : ILibManItem
    {
        IManagedLibrary EffectiveResolution { get; }
    }

    public class ManagedLibManItem : IManagedLibManItem
    {
        public ManagedLibManItem(IManagedLibrary managedLibrary)
        {
            ManagedLibrary = managedLibrary;
        }

        public IManagedLibrary ManagedLibrary { get; private set; }
    }

    public class PlaceholderLibManItem : IPlaceholderLibManItem
    {
        public PlaceholderLibManItem(IManagedLibrary effectiveResolution)
        {
            EffectiveResolution = effectiveResolution;
        }

        public IManagedLibrary EffectiveResolution { get; private set; }
    }

    #endregion

    #region Libraries

    public interface IManagedLibrary
    {
        string Title { get; }

        string Company { get; }

        Version Version { get; }

        string DisplayName { get; }

        ProjectInfo ProjectInfo { get; }
    }

    public class ManagedLibrary : IManagedLibrary
    {
        public ManagedLibrary(string title, string company, string version)
        {
            Title = title;
            Company = company;
            Version = new Version(version);
            ProjectInfo = new ProjectInfo();
        }

        public string Title { get; private set; }

        public string Company { get; private set; }

        public Version Version { get; private set; }

        public string DisplayName
        {
            get { return String.Format("{0}, {1} ({2})", Title, Version, Company); }
        }

        public ProjectInfo ProjectInfo { get; private set; }
    }

    // the named values of a library's project information
    public class ProjectInfo
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool ContainsValue(string name)
        {
            return values.ContainsKey(name);
        }

        public object GetValue(string name)
        {
            return values[name];
        }

        public void SetValue(string name, object value)
        {
            values[name] = value;
        }
    }

    #endregion
}

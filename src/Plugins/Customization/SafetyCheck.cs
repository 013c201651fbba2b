/*
 * On each compile of an application, this code checks the libraries referenced by the project's
 * library managers against a catalog of libraries with safety issues, read from an XML file in the
 * Settings folder. It posts a compile error for each matching library that lacks the catalog's fix
 * revision. The constructor hooks the compile event at once, or later when the language model
 * manager system instance appears. The catalog is loaded on the first check and kept in a field,
 * and the load is retried while it is null. Each library found in the global and application
 * library managers, including placeholder resolutions, is matched by title, vendor and version
 * range, and errors are posted as CompilerMessage objects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Messages;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.DeviceObject;

using _3S.CoDeSys.LibManObject;
using JaldeMex.M_SolutionDesigner.Constants;

namespace JaldeMex.M_SolutionDesigner.Customization
{
    [TypeGuid("{0BE16706-13B7-4099-9967-018D3121033D}")]
    [SystemInterface("JaldeMex.M_SolutionDesigner.Customization.SafetyCheck")]
    internal class SafetyCheck
    {
        #region Classes

        /// <summary>
        /// One catalog row. Name and vendor are stored upper-cased so that FindLibraryEntry can
        /// compare them against upper-cased library values, and the version range includes both
        /// ends.
        /// </summary>
        private class LibraryEntry
        {
            public string LibraryName;
            public string VendorName;
            public Version VersionRangeStart;
            public Version VersionRangeEnd;
            /// <summary>
            /// Compared exactly, and case-sensitively, with the string stored under "FixRevision"
            /// in the library's project info.
            /// </summary>
            public string FixRevision;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Null until the first successful load, and reset to null when a load fails, so
        /// PerformCheck tries to load again on the next compile.
        /// </summary>
        private List<LibraryEntry> LibrariesWithSafetyIssues;

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribes to AfterCompile immediately if the language model manager exists; otherwise
        /// it waits for SystemInstanceCreated to signal that it has been created.
        /// </summary>
        public SafetyCheck()
        {
            if (NeededSystemInstancesAvailable())
                AttachToSystemInstances();
            else
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated += new EventHandler(OnComponentMgr_SystemInstanceCreated);
        }

        #endregion

        #region Private Methods

        private bool NeededSystemInstancesAvailable()
        {
            return ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(_3S.CoDeSys.Core.LanguageModel.ILanguageModelManager).FullName);
        }

        private void AttachToSystemInstances()
        {
            SystemInstances.LanguageModelMgr.AfterCompile += new CompileEventHandler(LanguageModelMgr_AfterCompile);
        }

        #endregion

        #region Event Handler Methods

        /// <summary>
        /// Fires for every system instance created, but attaches only once the language model
        /// manager is available and then unsubscribes. Removing a newly built delegate works
        /// because delegates compare equal by target and method.
        /// </summary>
        private void OnComponentMgr_SystemInstanceCreated(object sender, EventArgs e)
        {
            if (NeededSystemInstancesAvailable())
            {
                AttachToSystemInstances();
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= new EventHandler(OnComponentMgr_SystemInstanceCreated);
            }
        }

        private void LanguageModelMgr_AfterCompile(object sender, CompileEventArgs e)
        {
            // The compiled application's guid decides which application subtree is searched for
            // library managers.
            PerformCheck(e.ApplicationGuid);
        }

        #endregion

        private LibraryEntry FindLibraryEntry(IManagedLibrary managedLibrary)
        {
            foreach (LibraryEntry libraryItem in this.LibrariesWithSafetyIssues)
            {
                if (((managedLibrary.Title.ToUpper() == libraryItem.LibraryName)
                    && (managedLibrary.Company.ToUpper() == libraryItem.VendorName))
                    && ((managedLibrary.Version >= libraryItem.VersionRangeStart)
                    && (managedLibrary.Version <= libraryItem.VersionRangeEnd)))
                {
                    return libraryItem;
                }
            }
            return null;
        }

        private void InitLibrariesWithSafetyIssuesByFile()
        {
            // The catalog path is the component manager's root folder, then
            // Settings\ObsoleteLibraries.xml.
            string Settings = Path.Combine(ComponentManager.Singleton.RootFolder, "Settings");
            string libsFile = Path.Combine(Settings, "ObsoleteLibraries.xml");
            
            try
            {
                XmlDocument libraryDocument = new XmlDocument();
                // With no resolver, external resources such as DTDs referenced by the file are not
                // fetched.
                libraryDocument.XmlResolver = null;
                libraryDocument.Load(libsFile);

                this.LibrariesWithSafetyIssues = new List<LibraryEntry>();
                // Only direct children of the root element named ObsoleteLibrary are read, and any
                // other nodes are ignored. Every entry needs all five attributes: a missing
                // attribute or a malformed version string throws, which lands in the catch below.
                foreach (XmlNode libraryElement in libraryDocument.DocumentElement)
                {
                    if (libraryElement.Name == "ObsoleteLibrary")
                    {
                        LibraryEntry libraryItem = new LibraryEntry();

                        libraryItem.LibraryName = libraryElement.Attributes["name"].Value.ToUpper();
                        libraryItem.VendorName = libraryElement.Attributes["vendor"].Value.ToUpper();
                        libraryItem.VersionRangeStart = new Version(libraryElement.Attributes["versionStart"].Value);
                        libraryItem.VersionRangeEnd = new Version(libraryElement.Attributes["versionEnd"].Value);
                        libraryItem.FixRevision = libraryElement.Attributes["fixRevision"].Value;
                        this.LibrariesWithSafetyIssues.Add(libraryItem);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure throws away the whole list, including entries already added. Because
                // the field stays null, every later compile tries to load again and posts this
                // error again.
                this.LibrariesWithSafetyIssues = null;
                CreateCompileMessage(Severity.Error, String.Format(Localized.MSG_LibraryFile, libsFile), Guid.Empty);
            }
        }

        private void PerformCheck(Guid guidApplication)
        {
            if (this.LibrariesWithSafetyIssues == null)
            {
                InitLibrariesWithSafetyIssuesByFile();
            }
            
            if (this.LibrariesWithSafetyIssues != null)
            {
                // Created fresh for each check, so a library referenced by several managers is
                // reported once per compile.
                List<string> alreadyReportedLibraries = new List<string>();
                // Liste der zu pruefenden Libraries anhand der Bibliotheksverwaltungen bestimmen
                PerformCheckByLibraryStructure(guidApplication, alreadyReportedLibraries);
            }
        }

        /// <summary>
        /// A catalog match is not reported when its project info holds a string FixRevision equal
        /// to the catalog's value. A non-string value, a different string or a missing key all lead
        /// to an error attached to the library manager. Duplicates are detected by the upper-cased
        /// display name.
        /// </summary>
        private void CheckInstalledLibrary(Guid libraryManagerGuid, IManagedLibrary installedLibrary, List<string> alreadyReportedLibraries)
        {
            string displayName = installedLibrary.DisplayName.ToUpper();
            LibraryEntry sourceLibrary = this.FindLibraryEntry(installedLibrary);
            if (sourceLibrary != null)
            {
                // Bibliothek ist im Katalog
                if (installedLibrary.ProjectInfo.ContainsValue("FixRevision"))
                {
                    object libFixRevision = installedLibrary.ProjectInfo.GetValue("FixRevision");
                    if ((libFixRevision is string) && (libFixRevision as string == sourceLibrary.FixRevision))
                    {
                        return;
                    }
                }

                if (!alreadyReportedLibraries.Contains(displayName))
                {
                    string messageText = installedLibrary.DisplayName + ": " + Localized.MSG_OutdatedLibrary;
                    CreateCompileMessage(Severity.Error, messageText, libraryManagerGuid);
                    alreadyReportedLibraries.Add(displayName);
                }
            }
        }

        /// <summary>
        /// Depth-first walk that tests the given stub itself and then recurses into every
        /// sub-object. Each object whose type implements ILibManObject adds its guid to the list.
        /// </summary>
        private void FindLibraryManagers(IMetaObjectStub objectStub, List<Guid> libraryManagerGuids)
        {
            if (typeof(ILibManObject).IsAssignableFrom(objectStub.ObjectType))
                libraryManagerGuids.Add(objectStub.ObjectGuid);

            foreach (Guid guid in objectStub.SubObjectGuids)
            {
                IMetaObjectStub objectStubSub = SystemInstances.ObjectMgr.GetMetaObjectStub(objectStub.ProjectHandle, guid);
                FindLibraryManagers(objectStubSub, libraryManagerGuids);
            }
        }

        /// <summary>
        /// Scans every object of the primary project and treats library managers with no parent
        /// object as global.
        /// </summary>
        private void FindGlobalLibraryManager(List<Guid> libraryManagerGuids)
        {
            foreach (Guid allObjectsGuid in SystemInstances.ObjectMgr.GetAllObjects(ProjectHandle))
            {
                IMetaObjectStub objectStubCb = SystemInstances.ObjectMgr.GetMetaObjectStub(ProjectHandle, allObjectsGuid);
                if ((objectStubCb.ParentObjectGuid == Guid.Empty) && typeof(ILibManObject).IsAssignableFrom(objectStubCb.ObjectType))
                {
                    libraryManagerGuids.Add(objectStubCb.ObjectGuid);
                }
            }
        }

        /// <summary>
        /// Read again on each access, so all object lookups during a check target whichever project
        /// is primary at that moment.
        /// </summary>
        private int ProjectHandle
        {
            get
            {
                return (SystemInstances.Engine.Projects.PrimaryProject.Handle);
            }
        }

        /// <summary>
        /// Global managers are collected first, then managers in the application's subtree, but
        /// only when the guid is non-empty and exists in the primary project. Each collected
        /// manager's libraries are then checked.
        /// </summary>
        private void PerformCheckByLibraryStructure(Guid guidApplication, List<string> alreadyReportedLibraries)
        {
            // Liste der Bibliotheksverwaltungen aufbauen zu denen die Bibliotheken gehoeren
            List<Guid> libraryManagerGuids = new List<Guid>();

            // globale Bibliotheksverwaltung suchen
            FindGlobalLibraryManager(libraryManagerGuids);

            // Applikationsunterobjekte suchen, die eine Bibliotheksverwaltung darstellen
            if (guidApplication != Guid.Empty && SystemInstances.ObjectMgr.ExistsObject(ProjectHandle, guidApplication))
            {
                IMetaObjectStub objectStubRoot = SystemInstances.ObjectMgr.GetMetaObjectStub(ProjectHandle, guidApplication);
                FindLibraryManagers(objectStubRoot, libraryManagerGuids);
            }

            // Ueber die alle gefundenen Bibliotheksverwaltungen iterieren
            foreach (Guid libFolderGuid in libraryManagerGuids)
            {
                ILibManObject libraryManager = SystemInstances.ObjectMgr.GetObjectToRead(ProjectHandle, libFolderGuid).Object as ILibManObject;

                // ueber alle Bibliotheken der Bibliotheksverwaltung itereieren
                // dabei alle eingebundenen Bibliotheken ermitteln (auch die in Platzhaltern enthaltenen)
                foreach (ILibManItem item in libraryManager.GetAllLibraries(true))
                {
                    IManagedLibrary installedLibrary = null;

                    // Managed items supply their library directly, and placeholders supply the
                    // library they currently resolve to. Any other item kind, or a placeholder
                    // with no resolution, leaves the value null and is skipped.
                    if (item is IManagedLibManItem)
                    {
                        IManagedLibManItem managedLibManItem = item as IManagedLibManItem;
                        installedLibrary = managedLibManItem.ManagedLibrary;
                    }
                    else if (item is IPlaceholderLibManItem)
                    {
                        IPlaceholderLibManItem placeholderItem = item as IPlaceholderLibManItem;
                        installedLibrary = placeholderItem.EffectiveResolution;
                    }

                    if (installedLibrary != null)
                    {
                        // eingebundene Bibliothek pruefen
                        CheckInstalledLibrary(libFolderGuid, installedLibrary, alreadyReportedLibraries);
                    }   
                }
            }
        }

        /// <summary>
        /// Builds the message category from the MSD constant guid on each call, and posts the
        /// message to the shared message storage linked to the given object guid.
        /// </summary>
        private void CreateCompileMessage(Severity severity, string messageText, Guid objectGuid)
        {
            IMessageCategory messageCategory = (IMessageCategory)ComponentManager.Singleton.CreateInstance(MSDConst.GUID_COMPILERMESSAGECATEGORY);
            CompilerMessage message = new CompilerMessage(severity, messageText, objectGuid);
            SystemInstances.MessageStorage.AddMessage(messageCategory, message);
        }
    }

    /// <summary>
    /// Read-only IMessage whose values are fixed by the constructor. By default the position and
    /// project handle are -1, the offset and length are 0, the severity is Text, the text is empty
    /// and the object guid is Guid.Empty.
    /// </summary>
    class CompilerMessage : IMessage
    {
        #region Properties

        private Guid _ObjectGuid = Guid.Empty;
        public Guid ObjectGuid
        {
            get { return _ObjectGuid; }
        }

        private long _Position = -1;
        public long Position
        {
            get { return _Position; }
        }

        private short _PositionOffset = 0;
        public short PositionOffset
        {
            get { return _PositionOffset; }
        }

        private int _ProjectHandle = -1;
        public int ProjectHandle
        {
            get { return _ProjectHandle; }
        }

        private Severity _Severity = Severity.Text;
        public Severity Severity
        {
            get { return _Severity; }
        }

        private short _Length = 0;
        public short Length
        {
            get { return _Length; }
        }

        private string _MessageText = string.Empty;
        public string Text
        {
            get { return _MessageText; }
        }

        #endregion

        #region Constructor

        public CompilerMessage(Severity severity, string messageText)
        {
            _Severity = severity;
            _MessageText = messageText;
        }

        /// <summary>
        /// Used by CreateCompileMessage. The position and project handle keep their -1 defaults.
        /// </summary>
        public CompilerMessage(Severity severity, string messageText, Guid objectGuid)
        {
            _Severity = severity;
            _MessageText = messageText;
            _ObjectGuid = objectGuid;
        }

        public CompilerMessage(Severity severity, string messageText, Guid objectGuid,
            int projectHandle, long position, short positionOffset, short length)
        {
            _Severity = severity;
            _MessageText = messageText;
            _ObjectGuid = objectGuid;
            _ProjectHandle = projectHandle;
            _Position = position;
            _PositionOffset = positionOffset;
            _Length = length;
        }

        #endregion
    }
}

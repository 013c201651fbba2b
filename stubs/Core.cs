// Stand-in of the CODESYS/SoMachine host API, so that the plug-in can run here.
// Written from how the plug-in calls it; not the host's own code.
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Messages;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.Core.Options;
using System;

namespace _3S.CoDeSys.Core
{
    #region SystemInstances

    /// <summary>
    /// Reaches the services by type name through the last ComponentManager built, so each
    /// SystemInstances getter throws until that name has been registered. Engine.Initialize,
    /// Engine.Exit and LanguageModelManager.Compile only raise their events. Compile passes the
    /// application guid in CompileEventArgs.
    /// </summary>
    public static class SystemInstances
    {
        public static Engine Engine
        {
            get { return (Engine)Get(typeof(IEngine)); }
        }

        public static LanguageModelManager LanguageModelMgr
        {
            get { return (LanguageModelManager)Get(typeof(ILanguageModelManager)); }
        }

        public static ObjectManager ObjectMgr
        {
            get { return (ObjectManager)Get(typeof(ObjectManager)); }
        }

        public static OnlineManager OnlineMgr
        {
            get { return (OnlineManager)Get(typeof(OnlineManager)); }
        }

        public static MessageStorage MessageStorage
        {
            get { return (MessageStorage)Get(typeof(MessageStorage)); }
        }

        public static OptionStorage OptionStorage
        {
            get { return (OptionStorage)Get(typeof(OptionStorage)); }
        }

        private static object Get(Type type)
        {
            return ComponentManager.Singleton.InstanceFactory.GetSystemInstance(type.FullName);
        }
    }

    #endregion

    #region Engine

    public delegate void EngineStateHandler();

    public interface IEngine
    {
        event EngineStateHandler Initialized;

        event EngineStateHandler Exiting;

        ProjectManager Projects { get; }
    }

    public class Engine : IEngine
    {
        public Engine()
        {
            Projects = new ProjectManager();
        }

        public event EngineStateHandler Initialized;

        public event EngineStateHandler Exiting;

        public ProjectManager Projects { get; private set; }

        public void Initialize()
        {
            if (Initialized != null)
            {
                Initialized();
            }
        }

        public void Exit()
        {
            if (Exiting != null)
            {
                Exiting();
            }
        }
    }

    public class ProjectManager
    {
        public Project PrimaryProject { get; set; }
    }

    public class Project
    {
        public Project(int handle)
        {
            Handle = handle;
        }

        public int Handle { get; private set; }
    }

    #endregion
}

namespace _3S.CoDeSys.Core.LanguageModel
{
    public delegate void CompileEventHandler(object sender, CompileEventArgs e);

    public class CompileEventArgs : EventArgs
    {
        public CompileEventArgs(Guid applicationGuid)
        {
            ApplicationGuid = applicationGuid;
        }

        public Guid ApplicationGuid { get; private set; }
    }

    public interface ILanguageModelManager
    {
        event CompileEventHandler AfterCompile;
    }

    // no compiler here: a compile only raises AfterCompile for the application
    public class LanguageModelManager : ILanguageModelManager
    {
        public event CompileEventHandler AfterCompile;

        public void Compile(Guid applicationGuid)
        {
            if (AfterCompile != null)
            {
                AfterCompile(this, new CompileEventArgs(applicationGuid));
            }
        }
    }
}

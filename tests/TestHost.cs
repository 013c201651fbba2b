/*
 * test helper that gives each run a new GUID-named temp root, optionally writes an
 * obsolete-libraries catalog under its Settings folder, builds the host there and loads the
 * plug-in assembly. Start must run before AddObject, which reuses the primary project's handle.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using JaldeMex.M_SolutionDesigner.Constants;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JaldeMex.M_SolutionDesigner.Tests
{
    static class TestHost
    {
        /// <summary>
        /// shared by the primary project and AddObject, so added objects go into that project.
        /// </summary>
        internal const int ProjectHandle = 1;

        // starts the stand-in host on a new root folder, with the catalog's entries when they are given, and loads the plug-in
        internal static string Start(string catalogEntries, bool systemInstancesFirst = false)
        {
            string rootFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(rootFolder, "Settings"));
            // null writes no catalog file, while an empty string writes an empty root element.
            if (catalogEntries != null)
            {
                File.WriteAllText(CatalogPath(rootFolder), "<ObsoleteLibraries>" + catalogEntries + "</ObsoleteLibraries>");
            }

            ComponentManager2 host = new ComponentManager2(rootFolder);
            // the flag only changes whether system instances are created before or after loading
            // the plug-in.
            if (systemInstancesFirst)
            {
                host.InstanceFactory.CreateSystemInstances();
            }
            host.LoadPlugIn(typeof(MSDConst).Assembly);
            if (!systemInstancesFirst)
            {
                host.InstanceFactory.CreateSystemInstances();
            }
            SystemInstances.Engine.Projects.PrimaryProject = new Project(ProjectHandle);
            return rootFolder;
        }

        internal static string CatalogPath(string rootFolder)
        {
            return Path.Combine(rootFolder, "Settings", "ObsoleteLibraries.xml");
        }

        internal static Guid AddObject(Guid parentObjectGuid, object obj)
        {
            return SystemInstances.ObjectMgr.AddObject(ProjectHandle, parentObjectGuid, obj);
        }
    }
}

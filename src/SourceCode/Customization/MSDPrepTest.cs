/*
 * When the engine exits, stops the gateway Windows service if the preferences service asks for
 * that and this is the only running process with the current process name. Subscription follows
 * the same pattern as MSDPrepSets. The constructor attaches directly to Engine.Exiting when the
 * engine exists, or waits for SystemInstanceCreated to report it. Any failure while stopping is
 * swallowed, so engine exit continues.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.DeviceObject;
using JaldeMex.M_SolutionDesigner.Constants;
using SoMachine.Plugin.Interfaces;
using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace JaldeMex.M_SolutionDesigner.Customization
{
    [TypeGuid("{7F1FD661-9FCE-4bea-980A-EFFB40C0E69B}")]
    [SystemInterface("JaldeMex.M_SolutionDesigner.Customization.MSDPrepTest")]
    class MSDPrepTest
    {
        public MSDPrepTest()
        {
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IEngine).FullName))
            {
                SystemInstances.Engine.Exiting += new EngineStateHandler(this.Engine_Exiting);
                return;
            }
            ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated += new EventHandler(this.InstanceFactory_SystemInstanceCreated);
        }
        /// <summary>
        /// Subscribes to Exiting only once the engine instance is available, then detaches from the
        /// factory event.
        /// </summary>
        private void InstanceFactory_SystemInstanceCreated(object sender, EventArgs e)
        {
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IEngine).FullName))
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= new EventHandler(InstanceFactory_SystemInstanceCreated);
                SystemInstances.Engine.Exiting += new EngineStateHandler(this.Engine_Exiting);
            }
        }
        private void Engine_Exiting()
        {
            StopGateway();
        }

        private void StopGateway()
        {
            try
            {
                // An exception from the cast, the preference read or the service lookup is caught
                // below, leaving the gateway running.
                IPreferencesService service = (IPreferencesService)ComponentManager.Singleton.CreateInstance(MSDConst.GUID_PREFERENCESSERVICE);
                string CurrentProcessName = Process.GetCurrentProcess().ProcessName;

                ServiceController gateway = new ServiceController("CoDeSys Gateway V3");
                // A count of 1 means no other process shares this name. Example: with two
                // instances open the count is 2, and the gateway is left running for the other
                // one.
                if (service.StopGatewayOnExit && Process.GetProcessesByName(CurrentProcessName).Length == 1)
                {
                    // CanStop is false for a service that is already stopped, so Stop is skipped.
                    // Stop only sends the request and does not wait for the service to reach the
                    // stopped state.
                    if (gateway.CanStop)
                    {
                        gateway.Stop();
                    }
                }
            }
            catch (System.Exception)
            {
                
            }
        }

    }
    
}

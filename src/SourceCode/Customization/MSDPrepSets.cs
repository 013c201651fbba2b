/*
 * Once the engine has initialized, rewrites the saved bar layout in the user and device-user
 * option roots so that the toolbar matching TOOLBAR_GUID is marked visible. If the engine system
 * instance already exists, the constructor subscribes to Engine.Initialized directly. Otherwise it
 * waits for SystemInstanceCreated to report the engine and subscribes then. Each handler removes
 * itself, so the layout update runs once per instance.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Options;
using _3S.CoDeSys.DeviceObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace JaldeMex.M_SolutionDesigner.Customization
{
    [TypeGuid("{C8788D41-F825-47a6-A2F7-6B96AF63A610}")]
    [SystemInterface("JaldeMex.M_SolutionDesigner.Customization.MSDPrepSets")]
    class MSDPrepSets
    {
        

        /// <summary>
        /// Formatted with "D" (lowercase, hyphenated, no braces) and compared case-sensitively
        /// against each bar's Guid attribute, so an uppercase attribute would not match.
        /// </summary>
        private readonly Guid TOOLBAR_GUID = new Guid("{a4ccc737-272e-4c3c-a8c3-4349f259d809}");

        public MSDPrepSets()
        {
			if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IEngine).FullName))
            {
                SystemInstances.Engine.Initialized += new EngineStateHandler(this.Engine_Initialized);
                return;
            }
			// The engine does not exist yet, so wait until the instance factory reports new system
			// instances.
			ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated += new EventHandler(this.InstanceFactory_SystemInstanceCreated);
        }

        private void InstanceFactory_SystemInstanceCreated(object sender, EventArgs e)
        {
			if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(typeof(IEngine).FullName))
            {
				// Unsubscribing with a new delegate works because delegates compare equal by
				// target and method. This stops further instance events from subscribing again.
				ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= new EventHandler(InstanceFactory_SystemInstanceCreated);
				SystemInstances.Engine.Initialized += new EngineStateHandler(this.Engine_Initialized);
			}
		}

        private void Engine_Initialized()
        {
            // Removed first so later Initialized events do not re-run the layout update.
            SystemInstances.Engine.Initialized -= new EngineStateHandler(this.Engine_Initialized);
			
			SetMenuBarVisible();
		}

		private void SetMenuBarVisible()
		{
			List<OptionRoot> profiles = new List<OptionRoot>() {
				OptionRoot.User,
				OptionRoot.DeviceUser
			};

			foreach (OptionRoot profile in profiles)
			{
				IOptionKey profileRoot = SystemInstances.OptionStorage.GetRootKey(profile);
				// Option subkey named by a GUID. A root without it is skipped.
				IOptionKey disp = profileRoot.OpenSubKey("{43A005DA-6767-4f31-A2AA-9F3ED00E9D8C}");
				if (disp != null)
				{
					try
					{
						// Parses the stored layout and selects direct child elements by Guid. A
						// missing value, invalid XML or a child without a Guid or Visible
						// attribute throws. The catch below then leaves this root unchanged,
						// because the write happens only after the loop.
						XElement elem1 = XElement.Parse(disp["BarManager"].ToString());
						var query = elem1.Elements().Where(element => element.Attribute("Guid").Value.Equals(TOOLBAR_GUID.ToString("D")));
						foreach (var item in query)
						{
							item.Attribute("Visible").Value = "True"; //set true to force toolbar visible in position and form that was setted before
						}
						// Stores the whole modified XML back, replacing the previous layout text
						// for this root.
						disp["BarManager"] = elem1.ToString();
					}
					catch (System.Exception)
					{
					}
				}
			}
		}

	}
}

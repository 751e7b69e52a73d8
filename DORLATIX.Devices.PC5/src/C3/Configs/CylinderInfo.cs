/*
 * A configuration entry for one cylinder that records whether the PC5 network controls its fuel
 * injector, secondary injector and ignition coil. The constructor starts all three flags false.
 * The associate and add methods can only switch them on, and nothing here clears them. Private
 * setters and ReadOnly(true) keep the property grid from editing any field.
 */
using System;
using System.ComponentModel;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Devices.PC5.Configs.UserConfigs;
using DORLATIX.Devices.Configs;
using DORLATIX.Design;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Solutions;
using DORLATIX.Devices.PC5.Channels;

namespace DORLATIX.Devices.PC5.C3.Configs
{
    [DisplayName("Cylinder Info")]
    [ConfigurationDisplayPath(@"Vehicle\Cylinders")]
    public class CylinderInfo : Configuration
    {
        public CylinderInfo(int cylinderNum)
        {
            // Sets the base configuration's display name to the cylinder number, so 3 becomes
            // "Cylinder 3".
            _DisplayName = String.Format("Cylinder {0}", cylinderNum);
            cylinderNumber = cylinderNum;
            fuelInjectorControl = false;
            secondaryInjectorControl = false;
            ignitionCoilControl = false;
        }

        [Category("Cylinder Info"), DisplayName("Cylinder Number"), Description("The number for the cylinder"), ReadOnly(true)]
        public int cylinderNumber { get; private set; }

        [Category("Cylinder Info"), DisplayName("Fuel Injector Control"), Description("Does the PC5 Network have control over the fuel injector"), ReadOnly(true)]
        public bool fuelInjectorControl { get; private set; }

        [Category("Cylinder Info"), DisplayName("Secondary Injector Control"), Description("Does the PC5 Network have control over the secondary injector"), ReadOnly(true)]
        public bool secondaryInjectorControl { get; private set; }

        [Category("Cylinder Info"), DisplayName("Ignition Coil Control"), Description("Does the PC5 Network have control over the ignition Coil"), ReadOnly(true)]
        public bool ignitionCoilControl { get; private set; }


        /// <summary>
        /// Fuel sets the injector flag and Ignition sets the coil flag. Any other type leaves both
        /// untouched, and the secondary-injector flag is never set from here.
        /// </summary>
        public void associatePrimaryChannelType(DORLATIX.Devices.PC5.Configs.ChannelType type)
        {
            if (type == DORLATIX.Devices.PC5.Configs.ChannelType.Fuel)
                fuelInjectorControl = true;
            if (type == DORLATIX.Devices.PC5.Configs.ChannelType.Ignition)
                ignitionCoilControl = true;
        }

        public void addPrimaryInjector()
        {
            fuelInjectorControl = true;
        }

        public void addSecondaryInjector()
        {
            secondaryInjectorControl = true;
        }

        public void addIgnitionCoil()
        {
            ignitionCoilControl = true;
        }
    }
}

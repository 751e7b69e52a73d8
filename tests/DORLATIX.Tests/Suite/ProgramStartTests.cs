using System;
using System.Linq;
using System.Reflection;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.DevX;
using DORLATIX.Devices;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Units;
using DORLATIX.Devices.PV3;
using DORLATIX.Suite;
using DORLATIX.Tests.Controls;
using DORLATIX.Tests.PC5;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    public class ProgramStartTests
    {
        /// <summary>
        /// The start runs in an application domain of its own, so the providers it makes meet
        /// none that other tests made.
        /// </summary>
        [Fact]
        public void StartLeavesDesignModeAndFindsPluggedUnits()
        {
            AppDomain domain = AppDomain.CreateDomain("Start", null, AppDomain.CurrentDomain.SetupInformation);
            try { domain.DoCallBack(StartThenPlug); }
            finally { AppDomain.Unload(domain); }
        }

        static void StartThenPlug()
        {
            typeof(FormAppLauncher).Assembly.GetType("DORLATIX.Suite.Program").GetMethod("Start", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Assert.Contains(UnitType.Speed, new UnitPickerPopupEditor().UnitSelect.SelectedUnitTypeItems());
            var rpm = new ChannelID((SourceTypeID)232, 0, 1);
            ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { Name = "Engine Speed" });
            new ChannelListControl().SetChannels(new[] { rpm });
            Assert.Equal(new[] { rpm }, ChannelManager.GetActivatedValues((SourceTypeID)232, 0));

            new PV3Unit("PV300001", Guid.NewGuid(), new Version(1, 2, 3, 4), "76-100").Plug();
            PC5Unit pc5 = Units.Unit(BoardID.PC5);
            pc5.PlugUsb();
            Units.WaitFor(() => DeviceService.GetConnectedDevice<PV3Device>());
            Units.WaitFor(() => DeviceService.GetConnectedDevice<PC5Device>());
            Assert.Single(DeviceService.GetConnectedDevices().OfType<PC5Device>(), d => d.Guid == pc5.Guid);
        }
    }
}

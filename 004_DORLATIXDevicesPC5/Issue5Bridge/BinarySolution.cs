namespace DORLATIX.Devices.PC5.Solutions
{
    /// <summary>
    /// Bridge until issue 5 builds src/Solutions (whose BinarySolution needs the C3 network
    /// classes): BaseDevice.SimulationSource only names the type. Delete this folder when
    /// src/Solutions/** is compiled.
    /// </summary>
    public class BinarySolution
    {
    }
}

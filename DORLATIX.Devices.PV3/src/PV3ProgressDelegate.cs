/*
 * Progress callback that reports a percentage, the current ECU_OPERATION stage and a text
 * description.
 */
namespace DORLATIX.Devices.PV3
{

    public delegate void PV3ProgressDelegate(int progressPrecent, ECU_OPERATION op, string description);

}

using DORLATIX.Design.Delegates;

namespace DORLATIX.Devices.Solutions
{
    /// <summary>
    /// A provider whose devices hold a whole tune (maps and user settings) that can be read and
    /// written as one solution.
    /// </summary>
    public interface ISolutionProvider
    {
        Solution ReadSolution(IDevice device, ProgressDelegate progressDelegate);

        void WriteSolution(IDevice device, Solution solution);
    }
}

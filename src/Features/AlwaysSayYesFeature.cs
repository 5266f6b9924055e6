/*
 * Implements IBusinessFeature with a check that returns true on every call.
 */
namespace Common.Features
{
    public class AlwaysSayYesFeature : IBusinessFeature
    {
        public bool IsApplicable()
        {
            return true;
        }
    }
}

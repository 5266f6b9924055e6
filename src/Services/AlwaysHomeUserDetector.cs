/*
 * Reports every user as non-business without querying anything.
 */
using Common.Services.Interfaces;

namespace Common.Services
{
    public class AlwaysHomeUserDetector : IBusinessUserDetector
    {
        public bool IsBusinessUser() { return false; }
    }
}

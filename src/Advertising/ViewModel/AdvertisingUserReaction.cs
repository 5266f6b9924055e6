/*
 * Plain data holder for an advertising entry's name, shown count, reaction flag and product full
 * name, all writable after construction.
 */
using System.Windows;
using System.ServiceModel;

namespace Common.Advertising.ViewModel
{
    public class AdvertisingUserReaction
    {
        public string Name { get; set; }
        public int AlreadyShowNumber { get; set; }
        public bool WasReaction { get; set; }
        public string ProductFullName { get; set; }

        /// <summary>
        /// Stores arguments unchecked; showNumber becomes AlreadyShowNumber.
        /// </summary>
        public AdvertisingUserReaction(string name, int showNumber, bool wasReaction, string productFullName)
        {
            Name = name;
            AlreadyShowNumber = showNumber;
            WasReaction = wasReaction;
            ProductFullName = productFullName;
        }
    }
}

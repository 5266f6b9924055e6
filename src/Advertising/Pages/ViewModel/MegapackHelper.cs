/*
 * Reads and writes the mega-pack deadline as a 64-bit value under one key in the local-machine
 * registry hive. Each call opens and disposes its own session.
 */
using System;
using Common.Tools;

namespace Common.Advertising.Pages.ViewModel
{
    internal class MegapackHelper
    {
        private readonly string _regeditPath = @"SOFTWARE\Dravoto\DravotoVideoConverter";
        private const string DeadlineKey = "Deadline";

        public DateTime GetMegapackDeadLine()
        {
            var regedit = new Regedit(Hive.HKLM, _regeditPath);
            using (var session = regedit.OpenSession())
            {
                var rawValue = session.GetValue(DeadlineKey, -1L);
                // -1 is the default returned when no value is stored. It maps to
                // DateTime.MinValue, which the caller treats as no deadline yet.
                if (rawValue == -1L)
                {
                    return DateTime.MinValue;
                }

                return DateTime.FromBinary(rawValue);
            }
        }

        public void SetMegapackDeadLine(DateTime deadline)
        {
            var regedit = new Regedit(Hive.HKLM, _regeditPath);
            using (var session = regedit.OpenSession())
            {
                // ToBinary keeps the DateTime Kind, so FromBinary in the getter brings a UTC
                // deadline back as UTC.
                session.SetValue(DeadlineKey, deadline.ToBinary());
            }
        }
    }
}

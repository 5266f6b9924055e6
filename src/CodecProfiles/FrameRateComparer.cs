/*
 * Wraps FrameRateStruct's own CompareTo as an IComparer for sorting APIs and ordered collections.
 */
using System.Collections.Generic;
using Common.Presets;

namespace Common.CodecProfiles
{
    public class FrameRateComparer : IComparer<FrameRateStruct>
    {
        public int Compare(FrameRateStruct x, FrameRateStruct y)
        {
            return x.CompareTo(y);
        }
    }
}

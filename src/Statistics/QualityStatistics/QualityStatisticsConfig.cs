/*
 * Holds a quality-statistics setting: validity and enabled flags, a send ratio and the time of the
 * next check. Empty and Default are shared instances. Equals compares fields exactly, while the
 * operators allow a small tolerance on SendRatio.
 */
namespace Common.Statistics.QualityStatistics
{
    using System;

    public struct QualityStatisticsConfig : IEquatable<QualityStatisticsConfig>
    {
        public static QualityStatisticsConfig Empty
        {
            get
            {
                return _empty;
            }
        }

        public static QualityStatisticsConfig Default
        {
            get
            {
                return _default;
            }
        }

        public bool IsValid;
        public bool IsEnabled;
        public float SendRatio;
        public DateTime TimeOfNextCheck;

        public bool Equals(QualityStatisticsConfig other)
        {
            return this.IsValid.Equals(other.IsValid) && this.IsEnabled.Equals(other.IsEnabled) && this.SendRatio.Equals(other.SendRatio) && this.TimeOfNextCheck.Equals(other.TimeOfNextCheck);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // The is-check rejects boxed values of other types before unboxing, so the cast cannot
            // throw.
            return obj is QualityStatisticsConfig && Equals((QualityStatisticsConfig)obj);
        }

        public override int GetHashCode()
        {
            int hashCode = this.IsValid.GetHashCode();
            // Each step multiplies the running hash by 397 and XORs in the next field, so field
            // order affects the result.
            hashCode = (hashCode * 397) ^ this.IsEnabled.GetHashCode();
            hashCode = (hashCode * 397) ^ this.SendRatio.GetHashCode();
            hashCode = (hashCode * 397) ^ this.TimeOfNextCheck.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(QualityStatisticsConfig left, QualityStatisticsConfig right)
        {
            // SendRatio counts as equal when the values differ by less than 0.0001, e.g. 15 and
            // 15.00005, while the other fields compare exactly.
            return left.IsValid == right.IsValid && left.IsEnabled == right.IsEnabled && Math.Abs(left.SendRatio - right.SendRatio) < 0.0001 && left.TimeOfNextCheck == right.TimeOfNextCheck;
        }

        public static bool operator !=(QualityStatisticsConfig left, QualityStatisticsConfig right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Every field is zero or false, so IsValid is false, which sets Empty apart from Default.
        /// </summary>
        private static readonly QualityStatisticsConfig _empty = new QualityStatisticsConfig();
        private static readonly QualityStatisticsConfig _default = new QualityStatisticsConfig
        {
            IsEnabled = false,
            IsValid = true, 
            SendRatio = 15, 
            TimeOfNextCheck = DateTime.Now.Add(TimeSpan.FromDays(1)), 
        };
    }
}

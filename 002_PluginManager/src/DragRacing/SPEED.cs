/*
 * Converts engine RPM into a speed that persists between calls, either computing it directly or
 * stepping it up by one.
 */
using UnityEngine;

namespace DragRacing
{
    public class SPEED
    {
        /// <summary>
        /// Starts at 1 and keeps its last value, so the returned speed carries over between calls.
        /// </summary>
        public float speed;
        public float rpm_drop;
        private float count;

        public SPEED()
        {
            this.speed = 1f;
        }

        /// <summary>
        /// Up to peak_power: RPM 4000, wheel 0.6, grip 1, ratio 2, sprocket 3 give 2400/1254 ≈
        /// 1.91. Above that and below Rpm_limit minus acc_rate, speed rises by 1 roughly 12 times a
        /// second; at or beyond that bound it is returned unchanged.
        /// </summary>
        public float speed_calculation(
          float RPM,
          float wheel_diameter,
          float gear_ratio,
          float sprocket,
          float peak_power,
          float Rpm_limit,
          float acc_rate,
          float grip)
        {
            if (RPM <= peak_power)
            {
                this.speed = (float)((double) RPM * (double) wheel_diameter * (double) grip / (209.0 * (double) gear_ratio * (double) sprocket));
            }
            else if (RPM > peak_power && (double)RPM < (double) Rpm_limit - (double) acc_rate)
            {
                this.rpm_drop = RPM - peak_power;
                this.count += Time.deltaTime * 60f;
                if (this.count >= 5f)
                {
                    ++this.speed;
                    this.count = 0f;
                }
            }
            return this.speed;
        }
    }
}

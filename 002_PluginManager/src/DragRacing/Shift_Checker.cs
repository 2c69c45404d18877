/*
 * Grades an RPM reading against a zone around a peak and returns the current rate adjusted by the
 * amount set for that grade, raising a flag for perfect, good or late results. Until change_rates
 * is called, every adjustment is 0.
 */
using UnityEngine;
namespace DragRacing
{
    public class Shift_Checker
    {
        public float Peak_RPM;
        private float Early_Shift_Change_Rate;
        private float Good_Shift_Change_Rate;
        private float Perfect_Shift_Change_Rate;
        private float Late_Shift_Change_Rate;
        public bool perfect_launch;
        public bool Good_launch;
        public bool late_launch;

        /// <summary>
        /// Checker takes peak_rpm as an argument and does not read this field.
        /// </summary>
        public Shift_Checker(float peak)
        {
            this.Peak_RPM = peak;
        }

        public void change_rates(float early, float good, float perfect, float late)
        {
            this.Early_Shift_Change_Rate = early;
            this.Good_Shift_Change_Rate = good;
            this.Perfect_Shift_Change_Rate = perfect;
            this.Late_Shift_Change_Rate = late;
        }

        /// <summary>
        /// Bands are tested in order and the first match wins. With peak 6000 and zone 600: 5800 is
        /// perfect (5700–6300), 5000 is early, 6500 keeps the rate unchanged (up to 6600) and 7000
        /// is late. The flags are set here but never cleared.
        /// </summary>
        public float Checker(float RPM, float peak_rpm, float present_rate, float zone_length)
        {
            if ((double)RPM >= (double)peak_rpm - (double)zone_length / 2.0 && (double)RPM <= (double) peak_rpm + (double) zone_length / 2.0)
            {
                this.perfect_launch = true;
                return present_rate + this.Perfect_Shift_Change_Rate;
            }
            if (RPM >= peak_rpm && (double)RPM <= (double) peak_rpm + (double) zone_length / 3.0)
            {
                this.Good_launch = true;
                return present_rate + this.Good_Shift_Change_Rate;
            }
            if (RPM >= 0f && RPM <= peak_rpm)
                return present_rate + this.Early_Shift_Change_Rate;
            if ((double)RPM <= (double) peak_rpm + (double) zone_length)
                return present_rate;
            this.late_launch = true;
            return present_rate + this.Late_Shift_Change_Rate;
        }
    }
}

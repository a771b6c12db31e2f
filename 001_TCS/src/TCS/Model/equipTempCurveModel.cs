/*
 * Holds timestamped equipment readings and groups them per unit into lists used for temperature
 * curves.
 */
using System;
using System.Collections.Generic;

namespace TCS.Model
{
    public class equipTemperature
    {
        public equipTemperature()
        {
        }

        public int ID { get; set; }
        public int EquipID { get; set; }
        public decimal EquipTempCurrent { get; set; }
        public decimal EquipTempSet { get; set; }
        public decimal EquipV { get; set; }
        public decimal EquipA { get; set; }
        public string EquipTroubleType { get; set; }
        public DateTime RecordTime { get; set; }
    }


    public class equipTempCurveList
    {
        /// <summary>
        /// Created empty at construction so Add works at once; nothing checks that items share this
        /// list's EquipID.
        /// </summary>
        public List<equipTemperature> ListIDEquipCurveTemp = new List<equipTemperature>();

        public equipTempCurveList() { }

        public int EquipID { get; set; }
    }

}

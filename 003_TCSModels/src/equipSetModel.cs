/*
 * Holds the settings of one actuator for a settings list. Every setting is a string auto-property,
 * keyed by a string ID rather than the decimal equipID used by equipDataModel.
 */
namespace TCS.Models
{
    // 执行机构设置列的类
    public class equipSetModel
    {
        // 加载设置列表时的执行机构的ID
        public string ID { get; set; }
        /// <summary>
        /// There are no type or range checks, so any string, including null or empty, is accepted
        /// and kept as is.
        /// </summary>
        public string SetSensorType { get; set; }     //传感器类型
        public string SetTempUnit { get; set; }     //单位类型
        public string SetSensorEnable { get; set; }     //传感器有效
        public string SetEquipEnable { get; set; }    // 操作有效
        public string SetTimeSequence { get; set; }
        public string SetTempHighAlarm { get; set; }
        public string SetTempLowAlarm { get; set; }
        public string SetStandbyPercent { get; set; }
        public string SetSoftStartTime { get; set; }
        public string SetPID { get; set; }
        public string SetModeType { get; set; }
        public string SetShareOutput { get; set; }
        public string SetReset { get; set; }
        public string SetOutFactory { get; set; }
        public string SetGroupOne { get; set; }
        public string SetGroupTwo { get; set; }
        public string strSetWaitTime { get; set; }
    }
}

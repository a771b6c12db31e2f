/*
 * Holds one row of actuator data as plain auto-properties with no logic: identity, live readings,
 * settings, alarm limits, panel values and fault state.
 */
using System;

namespace TCS.Models
{
    // 执行机构数据列的类
    [Serializable]
    public class equipDataModel
    {
        /// <summary>
        /// This is the only numeric property. Every other field, readings included, is a string, so
        /// callers must parse values such as temperature or current before doing arithmetic.
        /// </summary>
        public decimal equipID { get; set; }                        //执行机构id
        public string equipName { get; set; }                       //执行机构名称
        public string equipTempCurrent { get; set; }                //现场温度                 
        public string equipTempSet { get; set; }                    //设定温度
        public string equipElec { get; set; }                       //电流
        public string equipValve { get; set; }                      //阀门
        public string equipGroup { get; set; }                      //分组
        public string equipMode { get; set; }                       //调节方式
        public string equipPercent { get; set; }                    //现场百分比
        public string equipState { get; set; }                      //现场状态
        public string equipTrouble { get; set; }                    //故障状态
        public string equipNote { get; set; }                       //备注信息
        /// <summary>
        /// The unit strings are kept apart from the value strings, so showing a reading with its
        /// unit means joining the two.
        /// </summary>
        public string equipElecUnit { get; set; }                   //电流单位
        public string equipValveUnit { get; set; }                  //阀门单位
        public string equipTempUnit { get; set; }                   //温度单位
        public string EquipErrorCode { get; set; }                  // 执行机构通讯错误代码
        public string equipSoftStartTime { get; set; }              //软启动时间
        public string equipTempLineType { get; set; }               //跟踪曲线
        public string equipAlarmTempHigh { get; set; }              //温度高报警
        public string equipAlarmTempLow { get; set; }               //温度低报警
        public string equpPIDF { get; set; }                        //PIDF
        public string equipWaitTime { get; set; }
        public string equipWaitPercent { get; set; }
        public string equipSensorLocation { get; set; }             //传感器安装位置
        public string equipStateOnOFF { get; set; }                 //操作状态
        public string equipStandbyTime { get; set; }                //待机百分比
        /// <summary>
        /// The panel-side mode and percent are separate from equipMode and equipPercent, so one row
        /// can hold both the field value and the panel value at the same time.
        /// </summary>
        public string equipModeRemind { get; set; }                 //面板调节方式 
        public string equipPercentRemind { get; set; }              //面板百分比 
        /// <summary>
        /// This is a string rather than a bool, so any text, null or empty included, is accepted.
        /// </summary>
        public string equipIsCheck { get; set; }                    //是否校对执行机构
        public string equipGroupCGroup { get; set; }                //C类地址组  
    }
}

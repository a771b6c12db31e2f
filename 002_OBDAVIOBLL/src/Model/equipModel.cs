using System.Collections.Generic;
using System.ComponentModel;
using TCS.Models;

namespace TCS.Model
{
    /// <summary>
    /// One zone: the tb_equip columns (from equipDataModel) and the polling state kept beside
    /// them. Properties, because a reflection mapper and XAML bindings read them by name.
    /// </summary>
    public class equipModel : equipDataModel, INotifyPropertyChanged
    {
        // The zone tiles bind these; the polling thread sets them, so each change is announced.
        public new string equipTempSet { get { return base.equipTempSet; } set { base.equipTempSet = value; OnPropertyChanged("equipTempSet"); } }
        public new string equipTempCurrent { get { return base.equipTempCurrent; } set { base.equipTempCurrent = value; OnPropertyChanged("equipTempCurrent"); } }
        public new string equipPercent { get { return base.equipPercent; } set { base.equipPercent = value; OnPropertyChanged("equipPercent"); } }
        public new string equipElec { get { return base.equipElec; } set { base.equipElec = value; OnPropertyChanged("equipElec"); } }
        public new string equipMode { get { return base.equipMode; } set { base.equipMode = value; OnPropertyChanged("equipMode"); } }
        public new string equipStateOnOFF { get { return base.equipStateOnOFF; } set { base.equipStateOnOFF = value; OnPropertyChanged("equipStateOnOFF"); } }
        public new string EquipErrorCode { get { return base.EquipErrorCode; } set { base.EquipErrorCode = value; OnPropertyChanged("EquipErrorCode"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public int NoReponseNum { get; set; }                   //连续无响应次数
        public string equipMsg { get; set; }                    //最近一次应答帧
        public List<int> equipPercentList { get; set; } = new List<int>();   //漏胶检测百分比记录
        public int equipPercentRefNow { get; set; }
        public int equipPercentRefPre { get; set; }
        public int equipValueGreaterThanRefCount { get; set; }
        public decimal equipTempSetSubCurrent { get; set; }     //设定温度-现场温度
        // The voltage windows bind these and their polling threads set them.
        private string _equipVoltagePV, _equipVoltageSV;
        public string equipVoltagePV { get { return _equipVoltagePV; } set { _equipVoltagePV = value; OnPropertyChanged("equipVoltagePV"); } }
        public string equipVoltageSV { get { return _equipVoltageSV; } set { _equipVoltageSV = value; OnPropertyChanged("equipVoltageSV"); } }
    }

    /// <summary>
    /// One fault of a zone.
    /// </summary>
    public class equipTrouble
    {
        public int EquipID { get; set; }
        public string TroubleKind { get; set; }
        public string TroubleContent { get; set; }
        public string TroubleTime { get; set; }
    }

    /// <summary>
    /// One mould slot of tb_ModelType (filled by column name); the mould list shows ID and name.
    /// </summary>
    public class equipModelSave
    {
        public decimal ModelTypeID { get; set; }
        public string ModelTypeName { get; set; }
    }

    /// <summary>
    /// Row type of the voltage list; no member is read.
    /// </summary>
    public class equipModelVoltage
    {
    }
}

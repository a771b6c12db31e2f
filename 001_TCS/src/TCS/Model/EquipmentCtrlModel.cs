/*
 * Defines the data shapes for controlled equipment units, from flat records to bindable rows for
 * WPF views. ModelTypeE, ModelType and equipParamSetModel are passive records with auto-properties
 * and raise no events. The three sequence models implement INotifyPropertyChanged, so a bound grid
 * or form refreshes when a backed setter runs. Every backed property in those models follows one
 * pattern: store the value, then raise PropertyChanged with the property's own name, with no
 * validation or equality check. Most values are text, so parsing, units and range checks fall to
 * the code that fills or reads these objects.
 */
using System.Windows.Media;
using System.ComponentModel;

namespace TCS.Model
{
    /// <summary>
    /// Flat record of one unit's values and settings, keyed by ModelID and equipID. Every member is
    /// a string, including the temperature, percentage, time and code fields, so a caller must
    /// parse before doing arithmetic, and a malformed value goes unnoticed until then. It has no
    /// change notification, so a view bound to it shows new values only when it rebinds or
    /// refreshes.
    /// </summary>
    public class ModelTypeE
    {
        public ModelTypeE()
        {

        }
        public string ModelID { get; set; }
        public string equipID { get; set; }
        public string equipName { get; set; }
        /// <summary>
        /// equipTempCurrent, equipTempSet and equipTempUnit are separate strings; no unit is
        /// attached to or converted for the values here.
        /// </summary>
        public string equipTempCurrent { get; set; }
        public string equipTempSet { get; set; }
        public string equipElec { get; set; }
        public string equipValve { get; set; }
        public string equipGroup { get; set; }
        public string equipMode { get; set; }
        public string equipPercent { get; set; }
        public string equipState { get; set; }
        public string equipTrouble { get; set; }
        public string equipNote { get; set; }
        public string equipElecUnit { get; set; }
        public string equipValveUnit { get; set; }
        public string equipTempUnit { get; set; }
        public string EquipErrorCode { get; set; }
        public string equipSoftStartTime { get; set; }
        public string equipTempLineType { get; set; }
        public string equipAlarmTempHigh { get; set; }
        public string equipAlarmTempLow { get; set; }
        /// <summary>
        /// Spelled equpPIDF, not equipPIDF, here and in equipParamSetModel; any code that maps
        /// fields or columns by name must use this exact spelling.
        /// </summary>
        public string equpPIDF { get; set; }
        public string equipWaitTime { get; set; }
        public string equipWaitPercent { get; set; }
        public string equipSensorLocation { get; set; }
        public string equipStateOnOFF { get; set; }
        public string equipStandbyTime { get; set; }
        public string equipModeRemind { get; set; }
        public string equipPercentRemind { get; set; }
        /// <summary>
        /// A string, not a bool, so whatever text marks checked or unchecked is decided by the
        /// callers that write and read it.
        /// </summary>
        public string equipIsCheck { get; set; }
        public string equipGroupCGroup { get; set; }
    }


    /// <summary>
    /// ModelTypeName is a decimal while ModelTypeID is a string, so the name slot holds a number
    /// and reads 0 until it is set.
    /// </summary>
    public class ModelType
    {
        public ModelType()
        {

        }
        public string ModelTypeID { get; set; }
        public decimal ModelTypeName { get; set; }
        public string ModelTypeRemark { get; set; }
    }

    public class equipParamSetModel
    {
        public equipParamSetModel()
        { 
        }
        /// <summary>
        /// equipID is decimal here while the sequence models use int, so copying between them needs
        /// an explicit conversion; a cast to int drops any fractional part, so 3.7 becomes 3.
        /// </summary>
        public decimal equipID { get; set; }        
        public string equipAlarmTempHigh { get; set; }
        public string equipAlarmTempLow { get; set; }
        public string equpPIDF { get; set; }        
    }


    /// <summary>
    /// Bindable row for one unit: four numbered time slots S1 to S4 with matching Set values, plus
    /// temperature set point, shield, segment, auto or manual, valve, signal state, on/off and a
    /// display brush. All of these except the brush are strings with no checks, so any text,
    /// including null, is accepted and shown.
    /// </summary>
    public class equipCtrlTempSequenceModel : INotifyPropertyChanged
    {
        public equipCtrlTempSequenceModel()
        { 
        }
        /// <summary>
        /// equipID and equipName are plain auto-properties: changing them raises no
        /// PropertyChanged, so a view already bound to them keeps the old value until it rebinds.
        /// </summary>
        public int equipID { get; set; }
        public string equipName { get; set; }        

        /// <summary>
        /// Pattern used by every backed property below: assign the field, then raise
        /// PropertyChanged with a literal name. The literal must match the property name exactly;
        /// if a property is renamed and its string is not, bindings silently stop updating. The
        /// event fires even when the new value equals the old one, so handlers can run for no real
        /// change.
        /// </summary>
        private string _equipTimeModel;
        public string equipTimeModel
        {
            get
            {
                return this._equipTimeModel;
            }
            set
            {
                this._equipTimeModel = value;
                this.OnPropertyChanged("equipTimeModel");
            }
        }

        /// <summary>
        /// _equipOnOFF starts as string.Empty, while the other backing fields start null, as does
        /// _equipOnOFF in MoldequipCtrlTempSequenceModel; code comparing these values must handle
        /// both.
        /// </summary>
        private string _equipOnOFF = string.Empty;
        public string equipOnOFF
        {
            get
            {
                return _equipOnOFF;
            }
            set
            {
                _equipOnOFF = value;
                this.OnPropertyChanged("equipOnOFF");
            }
        }

        private string _equipTempSet;
        public string equipTempSet
        {
            get
            {
                return this._equipTempSet;
            }
            set
            {
                this._equipTempSet = value;
                this.OnPropertyChanged("equipTempSet");
            }
        }


        private string _equipTimeS1;
        public string equipTimeS1
        {
            get
            {
                return this._equipTimeS1;
            }
            set
            {
                this._equipTimeS1 = value;
                this.OnPropertyChanged("equipTimeS1");
            }
        }
        private string _equipTimeS2;
        public string equipTimeS2
        {
            get
            {
                return this._equipTimeS2;
            }
            set
            {
                this._equipTimeS2 = value;
                this.OnPropertyChanged("equipTimeS2");
            }
        }
        private string _equipTimeS3;
        public string equipTimeS3
        {
            get
            {
                return this._equipTimeS3;
            }
            set
            {
                this._equipTimeS3 = value;
                this.OnPropertyChanged("equipTimeS3");
            }
        }
        private string _equipTimeS4;
        public string equipTimeS4
        {
            get
            {
                return this._equipTimeS4;
            }
            set
            {
                this._equipTimeS4 = value;
                this.OnPropertyChanged("equipTimeS4");
            }
        }

        /// <summary>
        /// The Set variants are separate fields from S1 to S4; nothing here links a Set value to
        /// its counterpart, so any pairing or comparison is done by callers.
        /// </summary>
        private string _equipTimeS1Set;
        public string equipTimeS1Set
        {
            get
            {
                return this._equipTimeS1Set;
            }
            set
            {
                this._equipTimeS1Set = value;
                this.OnPropertyChanged("equipTimeS1Set");
            }
        }     
        private string _equipTimeS2Set;
        public string equipTimeS2Set
        {
            get
            {
                return this._equipTimeS2Set;
            }
            set
            {
                this._equipTimeS2Set = value;
                this.OnPropertyChanged("equipTimeS2Set");
            }
        }
        private string _equipTimeS3Set;
        public string equipTimeS3Set
        {
            get
            {
                return this._equipTimeS3Set;
            }
            set
            {
                this._equipTimeS3Set = value;
                this.OnPropertyChanged("equipTimeS3Set");
            }
        }
        private string _equipTimeS4Set;
        public string equipTimeS4Set
        {
            get
            {
                return this._equipTimeS4Set;
            }
            set
            {
                this._equipTimeS4Set = value;
                this.OnPropertyChanged("equipTimeS4Set");
            }
        }       
        private string _equipShield;
        public string equipShield
        {
            get
            {
                return this._equipShield;
            }
            set
            {
                this._equipShield = value;
                this.OnPropertyChanged("equipShield");
            }
        }
        private string _equipSegment;
        public string equipSegment
        {
            get
            {
                return this._equipSegment;
            }
            set
            {
                this._equipSegment = value;
                this.OnPropertyChanged("equipSegment");
            }
        }
        private string _equipAutoManual;
        public string equipAutoManual
        {
            get
            {
                return this._equipAutoManual;
            }
            set
            {
                this._equipAutoManual = value;
                this.OnPropertyChanged("equipAutoManual");
            }
        }
        private string _equipValveMold;
        public string equipValveMold
        {
            get
            {
                return this._equipValveMold;
            }
            set
            {
                this._equipValveMold = value;
                this.OnPropertyChanged("equipValveMold");
            }
        }

        /// <summary>
        /// Holds a WPF Brush for the view. A Brush that is not frozen belongs to the thread that
        /// created it, so one built off the UI thread must be frozen before a binding on the UI
        /// thread reads it.
        /// </summary>
        private Brush _ABColor;
        public Brush ABColor
        {
            get
            {
                return this._ABColor;
            }
            set
            {
                this._ABColor = value;
                this.OnPropertyChanged("ABColor");
            }
        }

        /// <summary>
        /// ABColor and equipSignalState exist only in this class, not in
        /// MoldequipCtrlTempSequenceModel, so code copying between the two must skip them.
        /// </summary>
        private string _equipSignalState;
        public string equipSignalState
        {
            get
            {
                return this._equipSignalState;
            }
            set
            {
                this._equipSignalState = value;
                this.OnPropertyChanged("equipSignalState");
            }
        }


        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with no subscribers a setter
        /// just stores the value. Being protected internal virtual, subclasses can override it and
        /// code in the same assembly can raise a notification for any name, including an empty
        /// string, which WPF reads as all properties changed.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Handlers run synchronously inside the setter after the field is already updated, so a
        /// slow handler delays the caller and a throwing one propagates to it with the new value
        /// still kept.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Same notification pattern and same time slot, Set, shield, segment, auto or manual, valve
    /// and on/off properties as equipCtrlTempSequenceModel, plus ModelID, without ABColor or
    /// equipSignalState.
    /// </summary>
    public class MoldequipCtrlTempSequenceModel : INotifyPropertyChanged
    {
        public MoldequipCtrlTempSequenceModel()
        {
        }
        /// <summary>
        /// ModelID, equipID and equipName raise no notifications, so they should be set before the
        /// object is bound.
        /// </summary>
        public string ModelID { get; set; }
        public int equipID { get; set; }
        public string equipName { get; set; }

        private string _equipTimeModel;
        public string equipTimeModel
        {
            get
            {
                return this._equipTimeModel;
            }
            set
            {
                this._equipTimeModel = value;
                this.OnPropertyChanged("equipTimeModel");
            }
        }        

        private string _equipTempSet;
        public string equipTempSet
        {
            get
            {
                return this._equipTempSet;
            }
            set
            {
                this._equipTempSet = value;
                this.OnPropertyChanged("equipTempSet");
            }
        }


        private string _equipTimeS1;
        public string equipTimeS1
        {
            get
            {
                return this._equipTimeS1;
            }
            set
            {
                this._equipTimeS1 = value;
                this.OnPropertyChanged("equipTimeS1");
            }
        }
        private string _equipTimeS2;
        public string equipTimeS2
        {
            get
            {
                return this._equipTimeS2;
            }
            set
            {
                this._equipTimeS2 = value;
                this.OnPropertyChanged("equipTimeS2");
            }
        }
        private string _equipTimeS3;
        public string equipTimeS3
        {
            get
            {
                return this._equipTimeS3;
            }
            set
            {
                this._equipTimeS3 = value;
                this.OnPropertyChanged("equipTimeS3");
            }
        }
        private string _equipTimeS4;
        public string equipTimeS4
        {
            get
            {
                return this._equipTimeS4;
            }
            set
            {
                this._equipTimeS4 = value;
                this.OnPropertyChanged("equipTimeS4");
            }
        }

        private string _equipTimeS1Set;
        public string equipTimeS1Set
        {
            get
            {
                return this._equipTimeS1Set;
            }
            set
            {
                this._equipTimeS1Set = value;
                this.OnPropertyChanged("equipTimeS1Set");
            }
        }     
        private string _equipTimeS2Set;
        public string equipTimeS2Set
        {
            get
            {
                return this._equipTimeS2Set;
            }
            set
            {
                this._equipTimeS2Set = value;
                this.OnPropertyChanged("equipTimeS2Set");
            }
        }
        private string _equipTimeS3Set;
        public string equipTimeS3Set
        {
            get
            {
                return this._equipTimeS3Set;
            }
            set
            {
                this._equipTimeS3Set = value;
                this.OnPropertyChanged("equipTimeS3Set");
            }
        }
        private string _equipTimeS4Set;
        public string equipTimeS4Set
        {
            get
            {
                return this._equipTimeS4Set;
            }
            set
            {
                this._equipTimeS4Set = value;
                this.OnPropertyChanged("equipTimeS4Set");
            }
        }

        private string _equipShield;
        public string equipShield
        {
            get
            {
                return this._equipShield;
            }
            set
            {
                this._equipShield = value;
                this.OnPropertyChanged("equipShield");
            }
        }
        /// <summary>
        /// _equipOnOFF starts null here, unlike the empty string in equipCtrlTempSequenceModel.
        /// </summary>
        private string _equipOnOFF;
        public string equipOnOFF
        {
            get
            {
                return this._equipOnOFF;
            }
            set
            {
                this._equipOnOFF = value;
                this.OnPropertyChanged("equipOnOFF");
            }
        }
        private string _equipSegment;
        public string equipSegment
        {
            get
            {
                return this._equipSegment;
            }
            set
            {
                this._equipSegment = value;
                this.OnPropertyChanged("equipSegment");
            }
        }
        private string _equipAutoManual;
        public string equipAutoManual
        {
            get
            {
                return this._equipAutoManual;
            }
            set
            {
                this._equipAutoManual = value;
                this.OnPropertyChanged("equipAutoManual");
            }
        }
        private string _equipValveMold;
        public string equipValveMold
        {
            get
            {
                return this._equipValveMold;
            }
            set
            {
                this._equipValveMold = value;
                this.OnPropertyChanged("equipValveMold");
            }
        }
        /// <summary>
        /// Same behavior as in equipCtrlTempSequenceModel; the three bindable models share no base
        /// type, so a change to how notification works must be made in each of them.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Bindable row for a unit's two voltage values with shield and on/off flags, all held as text
    /// with no parsing or range checks.
    /// </summary>
    public class equipCtrlVoltageSequenceModel : INotifyPropertyChanged
    {
        public equipCtrlVoltageSequenceModel()
        { 
        }
        /// <summary>
        /// equipID and equipName raise no notifications, unlike the four backed properties below.
        /// </summary>
        public int equipID { get; set; }
        public string equipName { get; set; }     

        /// <summary>
        /// equipVoltage1 and equipVoltage2 are independent; nothing here orders, compares or limits
        /// them.
        /// </summary>
        private string _equipVoltage1;
        public string equipVoltage1
        {
            get
            {
                return this._equipVoltage1;
            }
            set
            {
                this._equipVoltage1 = value;
                this.OnPropertyChanged("equipVoltage1");
            }
        }

        private string _equipVoltage2;
        public string equipVoltage2
        {
            get
            {
                return this._equipVoltage2;
            }
            set
            {
                this._equipVoltage2 = value;
                this.OnPropertyChanged("equipVoltage2");
            }
        }

        private string _equipShield;
        public string equipShield
        {
            get
            {
                return this._equipShield;
            }
            set
            {
                this._equipShield = value;
                this.OnPropertyChanged("equipShield");
            }
        }

        private string _equipOnOFF;
        public string equipOnOFF
        {
            get
            {
                return this._equipOnOFF;
            }
            set
            {
                this._equipOnOFF = value;
                this.OnPropertyChanged("equipOnOFF");
            }
        }

        /// <summary>
        /// Raises the event only when a handler is attached, in the same way as the two temperature
        /// sequence models.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

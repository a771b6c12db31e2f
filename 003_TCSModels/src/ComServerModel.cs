/*
 * Describes one serial-port server for data binding. Each property setter stores its value in a
 * backing field and then calls OnPropertyChanged with the property's name, which raises
 * PropertyChanged for listeners. The class derives from BaseModel and is marked serializable.
 */
using System;
using System.ComponentModel;

namespace TCS.Models
{
    // 串口服务器模型
    [Serializable]
    public class ComServerModel : BaseModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The backing fields are public, so writing one directly changes the value without raising
        /// PropertyChanged. Use the properties when a listener must see the change.
        /// </summary>
        public int _ServerID;
        public string _ServerName;
        public string _ServerIP;
        public string _ServerPort;
        public string _ServerAddr;
        public string _ServerRemark;
        public int _CtrlNum;
        public bool _IsOnline;

        public int ServerID
        {
            get
            {
                return _ServerID;
            }

            set
            {
                // The field is written before the event fires, so a handler that reads ServerID
                // gets the new value. Every setter here follows the same order.
                _ServerID = value;
                OnPropertyChanged("ServerID");
            }
        }

        public string ServerName
        {
            get
            {
                return _ServerName;
            }

            set
            {
                _ServerName = value;
                OnPropertyChanged("ServerName");
            }
        }

        public string ServerIP
        {
            get
            {
                return _ServerIP;
            }

            set
            {
                _ServerIP = value;
                OnPropertyChanged("ServerIP");
            }
        }

        public string ServerPort
        {
            get
            {
                return _ServerPort;
            }

            set
            {
                _ServerPort = value;
                OnPropertyChanged("ServerPort");
            }
        }

        public string ServerAddr
        {
            get
            {
                return _ServerAddr;
            }

            set
            {
                _ServerAddr = value;
                OnPropertyChanged("ServerAddr");
            }
        }

        public string ServerRemark
        {
            get
            {
                return _ServerRemark;
            }

            set
            {
                _ServerRemark = value;
                OnPropertyChanged("ServerRemark");
            }
        }

        public int CtrlNum
        {
            get
            {
                return _CtrlNum;
            }

            set
            {
                _CtrlNum = value;
                OnPropertyChanged("CtrlNum");
            }
        }

        public bool IsOnline
        {
            get
            {
                return _IsOnline;
            }

            set
            {
                _IsOnline = value;
                OnPropertyChanged("IsOnline");
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, because invoking a null delegate
        /// would throw. No setter compares the old and new values, so assigning the same value
        /// still raises the event.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

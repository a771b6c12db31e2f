/*
 * Holds a serial-port server's name, IP, port, address and remark as strings. Each is a property
 * over a private field, with no checks and no change notification. Unlike ComServerModel, it has
 * no ID, controller count or online flag, and it is not marked serializable.
 */
namespace TCS.Models
{
    public class SerialPortServerModel
    {
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _serverIP;
        public string serverIP
        {
            get { return _serverIP; }
            set { _serverIP = value; }
        }
        private string _serverPort;
        public string serverPort
        {
            get { return _serverPort; }
            set { _serverPort = value; }
        }
        private string _serverAddr;
        public string serverAddr
        {
            get { return _serverAddr; }
            set { _serverAddr = value; }
        }
        private string _remark;
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}

using System;
using System.IO.Ports;
using System.Text;

namespace TCS.Common
{
    /// <summary>
    /// One serial port carrying frames written as space-separated hex bytes. The callers poll it:
    /// send, sleep, then take whatever has arrived.
    /// </summary>
    public class SerialPortCtrol
    {
        public SerialPort _Com = new SerialPort();

        /// <summary>
        /// Opens the port at 8-N-1; an open port is closed first.
        /// </summary>
        public void OpenComm(string strPortName, int iBaudRate)
        {
            if (_Com.IsOpen)
            {
                _Com.Close();
            }
            _Com.PortName = strPortName;
            _Com.BaudRate = iBaudRate;
            _Com.DataBits = 8;
            _Com.Parity = Parity.None;
            _Com.StopBits = StopBits.One;
            _Com.Open();
        }

        /// <summary>
        /// msg is "" when the port is closed, else the error.
        /// </summary>
        public void CloseCom(ref string msg)
        {
            msg = string.Empty;
            try
            {
                _Com.Close();
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
        }

        /// <summary>
        /// Writes the bytes of "0A 03 00 00 00 10 45 7D"; a closed port sends nothing.
        /// </summary>
        public void SendData(string strData)
        {
            if (!_Com.IsOpen)
            {
                return;
            }
            string[] strBytes = strData.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            byte[] buffer = new byte[strBytes.Length];
            for (int i = 0; i < strBytes.Length; i++)
            {
                buffer[i] = Convert.ToByte(strBytes[i], 16);
            }
            _Com.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Everything received so far as "0A 03 20 ...", or "" when nothing came. Never waits.
        /// </summary>
        public string ReceiveData()
        {
            if (!_Com.IsOpen || _Com.BytesToRead == 0)
            {
                return string.Empty;
            }
            byte[] buffer = new byte[_Com.BytesToRead];
            int iCount = _Com.Read(buffer, 0, buffer.Length);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < iCount; i++)
            {
                sb.Append(i == 0 ? "" : " ").Append(buffer[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}

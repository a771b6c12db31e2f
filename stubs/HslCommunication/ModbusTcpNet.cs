// Stand-in for the HslCommunication library (not served by NuGet), written from its callers in
// 001_TCS/src/Main/Modbus.cs: a small Modbus TCP client with only the members Modbus.cs calls.
// Addresses are decimal, 0-based holding registers; 32-bit values use two registers, high word first (ABCD).
// Failures come back as IsSuccess = false; nothing throws.
using System;
using System.Net.Sockets;

namespace HslCommunication
{
    /// <summary>
    /// Only IsSuccess is carried, so a failed call gives no reason. HslCommunication's
    /// OperateResult also has a Message and an ErrorCode that say why it failed.
    /// </summary>
    public class OperateResult
    {
        public bool IsSuccess { get; set; }
    }

    public class OperateResult<T> : OperateResult
    {
        public T Content { get; set; }
    }
}

namespace HslCommunication.ModBus
{
    public class ModbusTcpNet
    {
        private readonly string ipAddress;
        private readonly int port;
        private readonly byte station;
        private readonly object sync = new object();
        private Socket socket;
        private bool persistent;
        private ushort transactionId;

        public ModbusTcpNet(string ipAddress, int port = 502, byte station = 0x01)
        {
            this.ipAddress = ipAddress;
            this.port = port;
            this.station = station;
        }

        /// <summary>Connect timeout in ms.</summary>
        public int ConnectTimeOut { get; set; } = 10000;

        /// <summary>Reply timeout in ms.</summary>
        public int ReceiveTimeOut { get; set; } = 5000;

        /// <summary>Opens a connection that later requests keep using; a broken one is reopened by the next request.</summary>
        public OperateResult ConnectServer()
        {
            lock (sync)
            {
                persistent = true;
                Close();
                return Connect();
            }
        }

        public OperateResult<ushort[]> ReadUInt16(string address, ushort length)
        {
            var reply = Request(address, 0x03, length, null);
            if (!reply.IsSuccess) return new OperateResult<ushort[]>();
            var values = new ushort[length];
            for (int i = 0; i < length; i++)
                values[i] = (ushort)(reply.Content[2 + 2 * i] << 8 | reply.Content[3 + 2 * i]);
            return new OperateResult<ushort[]> { IsSuccess = true, Content = values };
        }

        public OperateResult<ushort> ReadUInt16(string address)
        {
            var read = ReadUInt16(address, 1);
            if (!read.IsSuccess) return new OperateResult<ushort>();
            return new OperateResult<ushort> { IsSuccess = true, Content = read.Content[0] };
        }

        public OperateResult<float> ReadFloat(string address)
        {
            var read = ReadUInt16(address, 2);
            if (!read.IsSuccess) return new OperateResult<float>();
            uint bits = (uint)read.Content[0] << 16 | read.Content[1];
            return new OperateResult<float> { IsSuccess = true, Content = BitConverter.ToSingle(BitConverter.GetBytes(bits), 0) };
        }

        /// <summary>FC06: one register.</summary>
        public OperateResult Write(string address, ushort value)
        {
            return Request(address, 0x06, value, null);
        }

        /// <summary>FC16: two registers, high word first.</summary>
        public OperateResult Write(string address, uint value)
        {
            return Request(address, 0x10, 2, new[] { (ushort)(value >> 16), (ushort)value });
        }

        /// <summary>FC16: the IEEE 754 bits in two registers, high word first.</summary>
        public OperateResult Write(string address, float value)
        {
            return Write(address, BitConverter.ToUInt32(BitConverter.GetBytes(value), 0));
        }

        // Sends one PDU [fc, address, word (quantity or value), values...] and returns the reply PDU.
        private OperateResult<byte[]> Request(string address, byte function, ushort word, ushort[] values)
        {
            ushort start;
            // Only a plain decimal register number parses. Address text such as "s=2;100", which
            // HslCommunication reads as a station and an address, fails here instead.
            if (!ushort.TryParse(address, out start))
                return new OperateResult<byte[]>();
            int extra = values == null ? 0 : 1 + 2 * values.Length;
            var frame = new byte[12 + extra];
            lock (sync)
            {
                try
                {
                    if (socket == null)
                    {
                        var connect = Connect();
                        if (!connect.IsSuccess) return new OperateResult<byte[]>();
                    }
                    transactionId++;
                    frame[0] = (byte)(transactionId >> 8); frame[1] = (byte)transactionId;
                    frame[4] = (byte)((6 + extra) >> 8); frame[5] = (byte)(6 + extra);
                    frame[6] = station;
                    frame[7] = function;
                    frame[8] = (byte)(start >> 8); frame[9] = (byte)start;
                    frame[10] = (byte)(word >> 8); frame[11] = (byte)word;
                    if (values != null)
                    {
                        frame[12] = (byte)(2 * values.Length);
                        for (int i = 0; i < values.Length; i++)
                        {
                            frame[13 + 2 * i] = (byte)(values[i] >> 8);
                            frame[14 + 2 * i] = (byte)values[i];
                        }
                    }
                    socket.Send(frame);
                    var head = Receive(7);
                    var pdu = Receive((head[4] << 8 | head[5]) - 1);
                    if (head[0] != frame[0] || head[1] != frame[1] || pdu.Length < 2)
                        throw new InvalidOperationException("Unexpected reply");
                    if (pdu[0] == (function | 0x80))
                        return new OperateResult<byte[]>();
                    int expected = function == 0x03 ? 2 + 2 * word : 5;
                    if (pdu[0] != function || pdu.Length < expected || (function == 0x03 && pdu[1] != 2 * word))
                        throw new InvalidOperationException("Short or malformed reply");
                    return new OperateResult<byte[]> { IsSuccess = true, Content = pdu };
                }
                catch (Exception)
                {
                    Close();
                    return new OperateResult<byte[]>();
                }
                finally
                {
                    if (!persistent) Close();
                }
            }
        }

        private OperateResult Connect()
        {
            var s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                var pending = s.BeginConnect(ipAddress, port, null, null);
                if (!pending.AsyncWaitHandle.WaitOne(ConnectTimeOut))
                {
                    s.Close();
                    return new OperateResult();
                }
                s.EndConnect(pending);
                s.NoDelay = true;
                s.ReceiveTimeout = ReceiveTimeOut;
                s.SendTimeout = ReceiveTimeOut;
                socket = s;
                return new OperateResult { IsSuccess = true };
            }
            catch (Exception)
            {
                s.Close();
                return new OperateResult();
            }
        }

        private byte[] Receive(int count)
        {
            if (count < 0 || count > 260) throw new InvalidOperationException("Bad reply length");
            var buffer = new byte[count];
            for (int got = 0; got < count;)
            {
                int n = socket.Receive(buffer, got, count - got, SocketFlags.None);
                if (n == 0) throw new InvalidOperationException("Connection closed by the device");
                got += n;
            }
            return buffer;
        }

        private void Close()
        {
            if (socket != null) socket.Close();
            socket = null;
        }
    }
}

using HslCommunication.ModBus;
using System;

namespace Main {
    /// <summary>
    /// Wraps one ModbusTcpNet client whose host is the ModbusHost setting and whose port and station are fixed in the field below.
    /// Every register address is passed as a decimal string.
    /// </summary>
    public class Modbus {
        /// <summary>
        /// 与Modbus连接
        /// </summary>
        /// <returns></returns>
        public bool modbusOpen()
        {
            // Both timeouts are 1000 ms, so an unreachable controller fails within about a second.
            // Connect exceptions are reported as false rather than thrown.
            modbus.ConnectTimeOut = 1000;
            modbus.ReceiveTimeOut = 1000;
            try
            {
                if (modbus.ConnectServer().IsSuccess)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {

                return false;
            }

        }
        /// <summary>
        /// 读取Modbus数据
        /// </summary>
        /// <param name="location">地址</param>
        /// <param name="length">长度</param>
        /// <returns></returns>
        public UInt16[] ReadData(string location, int length)
        {
            // Returns null on a failed read, so callers must check before indexing.
            var result = modbus.ReadUInt16(location, (ushort)length);
            if (result.IsSuccess)
                return result.Content;
            else
                return null;
        }

        /// <summary>
        /// 写入Modbus数据
        /// </summary>
        /// <param name="address">地址</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool WriteData(string address, double value)
        {
            // The cast to ushort truncates toward zero, so 12.7 is written as 12.
            if (modbus.Write(address, (ushort)value).IsSuccess)
                return true;
            else
                return false;
        }
        public bool WriteTime(string address, double value)
        {
            // A uint spans two 16-bit registers, so this writes a 32-bit value starting at the
            // given address.
            if (modbus.Write(address, (uint)value).IsSuccess)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 恒温模式初始化
        /// </summary>
        /// <returns></returns>
        public bool WK_Initial()
        {

            // The non-short-circuit & tries all three writes even if an earlier one fails. The
            // result is true only if all succeed.
            if (WriteData("23", 1) & WriteData("273", 1) & WriteData("3", 0))
                return true;
            else
                return false;
        }
        /// <summary>
        /// 读取设定值
        /// </summary>
        /// <param name="ZT"></param>
        public void Read_ZT(out double ZT)
        {
            // A failed read yields 0, which cannot be told apart from a real 0.
            var result = modbus.ReadUInt16("23");
            if (result.IsSuccess)
                ZT = result.Content;
            else
                ZT = 0;
        }
        /// <summary>
        /// 读取实际值
        /// </summary>
        /// <param name="PV"></param>
        /// <returns></returns>
        public bool Read_PV(out double PV)
        {
            // ReadFloat combines two registers into one float; the result is rounded to 3
            // decimals.
            var result = modbus.ReadFloat("32770");
            if (result.IsSuccess)
            {
                PV = Math.Round(result.Content, 3);
                return true;
            }
            else
            {
                PV = 0;
                return false;
            }

        }
        /// <summary>
        /// 唯一温度采集
        /// </summary>
        /// <param name="Pv"></param>
        /// <returns></returns>
        public bool Read_SensorsPV(out double Pv)
        {
            var result = modbus.ReadFloat("1");
            if (result.IsSuccess)
            {
                Pv = Math.Round(result.Content, 1);
                return true;
            }
            else
            {
                Pv = 0;
                return false;
            }

        }
        /// <summary>
        /// 读取设定温度
        /// </summary>
        /// <param name="SV"></param>
        /// <returns></returns>
        public bool Read_SV(out double SV)
        {
            var result = modbus.ReadFloat("32772");
            if (result.IsSuccess)
            {
                SV = Math.Round(result.Content, 3);
                return true;
            }
            else
            {
                SV = 0;
                return false;
            }

        }
        /// <summary>
        /// 读取输出功率
        /// </summary>
        /// <param name="OP"></param>
        /// <returns></returns>
        public bool Read_OP(out double OP)
        {
            var result = modbus.ReadFloat("32774");
            if (result.IsSuccess)
            {
                OP = Math.Round(result.Content, 2);
                return true;
            }
            else
            {
                OP = 0;
                return false;
            }
        }
        /// <summary>
        /// 写出输出功率
        /// </summary>
        /// <param name="OP"></param>
        public void Write_OP(float OP)
        {
            modbus.Write("32774", OP);
        }
        /// <summary>
        /// 设定值温度
        /// </summary>
        /// <param name="value"></param>
        public bool SetPointControl(double value)
        {
            // && short-circuits, so register 273 is written only after the setpoint float is
            // written successfully.
            if (modbus.Write("32772", (float)value).IsSuccess && WriteData("273", 0))
                return true;
            else
                return false;
        }
        /// <summary>
        /// 读状态
        /// </summary>
        public bool ReadStatus()
        {

            // A failed read (ReadData gives null) counts as not automatic.
            UInt16[] status = ReadData("273", 1);
            if (status != null && status[0] == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 分段模式
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="value"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool Segment(double mode, double value, double parameter)
        {
            // This write's result is ignored; only the rate write below decides whether the
            // segment is sent.
            WriteData("8336", mode + 1);
            //上升速率
            if (modbus.Write("49442", (float)value).IsSuccess)
            {
                // The parameter is scaled by 10 only when mode is 0, so 2.5 becomes 25.
                if (mode == 0)
                    WriteData("8338", parameter * 10);
                else
                    WriteData("8338", parameter); //时间
                // & again tries all three writes and returns true only if every one succeeds.
                return WriteData("8344", 0) & WriteData("23", 2) & WriteData("273", 0);  //第一段
            }
            return false;

        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            WriteData("23", 1);
            WriteData("273", 1);
            // Blocks the calling thread for one second between the run-state write and the write
            // to register 3.
            System.Threading.Thread.Sleep(1000);
            WriteData("3", 0);
        }
        /// <summary>
        /// 程序升降温
        /// </summary>
        /// <param name="SV"></param>
        /// <param name="mode"></param>
        /// <param name="param"></param>
        public void Formula_Control(System.Collections.Generic.List<string> SV, System.Collections.Generic.List<string> mode, System.Collections.Generic.List<string> param)
        {
            WriteData("23", 1);
            var svAddr = 0.0;
            var modeAddr = 0.0;
            var timeAddr = 0.0;
            var modeCode = 0.0;
            var time = 0.0;

            // Segment i uses mode register modeAddr = 8336 + 8i, float register svAddr = 49442 +
            // 16i and time register timeAddr = 49444 + 16i. For example, i = 2 gives 8352, 49474 and 49476.
            for (var i = 0; i <= SV.Count - 1; i++)
            {
                timeAddr = i * 16 + 49444;
                modeAddr = i * 8 + 8336;
                svAddr = i * 8 * 2 + 49442;
                modeCode = 0;
                time = 0;
                if (mode[i] == "Speed")
                {
                    modeCode = 1;
                    // A Speed parameter is scaled by 10 and then truncated by the int and ushort
                    // casts, so 1.25 is written as 12.
                    time = Convert.ToDouble(param[i]) * 10;//基于PID设置的速度计算方式
                }
                else if (mode[i] == "Time")
                {
                    modeCode = 2;
                    time = Convert.ToDouble(param[i]);
                }
                // From i = 16 onward (modeAddr = 8464), addresses move to a second block: modeAddr +
                // 1304 and svAddr + 2608. For example, 8464 becomes 9768 and 49698 becomes 52306.
                if (modeAddr > 8456)
                {
                    WriteData((modeAddr + 1304).ToString(), modeCode);
                    modbus.Write((svAddr + 2608).ToString(), (float)Convert.ToDouble(SV[i]));
                }
                else
                {
                    WriteData(modeAddr.ToString(), modeCode);
                    modbus.Write(svAddr.ToString(), (float)Convert.ToDouble(SV[i]));
                }
                if (modeAddr > 8456)
                {
                    if (mode[i] == "Speed")
                    {
                        WriteData((modeAddr + 1304 + 2).ToString(), (int)time);//速率按照压力表量程专用设置
                    }
                    else if (timeAddr >= 49684)//T7~T8段因判断设定符号，无法检索到“设置时间”参数，参数旺recipe.addlast文件
                    {
                        WriteTime((timeAddr + 2640 - 32).ToString(), time); //时间。
                    }
                }
                else
                {
                    if (mode[i] == "Speed")
                    {
                        WriteData((modeAddr + 2).ToString(), (int)time);//速率按照压力表量程专用设置
                    }
                    else
                    {
                        WriteTime(timeAddr.ToString(), time); //时间
                    }

                }
            }
            // After the loop, modeAddr holds the last segment's unshifted mode address, and this zeroes
            // the next one, moved into the second block like the segments from i = 16. With an
            // empty list modeAddr stays 0 and the write goes to address 8.
            modeAddr += 8;
            if (modeAddr > 8456)
            {
                modeAddr += 1304;
            }
            if (modeAddr < 9832)
            {
                WriteData(modeAddr.ToString(), 0);//解决配投程序不能完全配方执行多个DJ
            }
            // Run mode and start are written only after every segment has been sent.
            WriteData("23", 2);
            WriteData("273", 0);
        }
        /// <summary>
        /// 保持
        /// </summary>
        /// <param name="hold"></param>
        public void Hold(int hold)
        {
            WriteData("23", hold);
        }
        private HslCommunication.ModBus.ModbusTcpNet modbus = new ModbusTcpNet(System.Configuration.ConfigurationManager.AppSettings["ModbusHost"], 502, 1);
    }
}

/*
 * Holds serial port settings (port name, data bits, baud rate and stop bits) as plain
 * auto-properties with no checks.
 */
namespace TCS.Models
{
    public class ComSet
    {
        // 串口号
        public string ComPortName { get; set; }

        // 数据位
        public int ComDataBits { get; set; }

        // 波特率
        public int ComBaudRate { get; set; }

        // 停止位
        public int ComStopBit { get; set; }

    }
}

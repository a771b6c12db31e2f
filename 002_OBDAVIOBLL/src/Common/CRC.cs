using System;

namespace TCS.Common
{
    /// <summary>
    /// Modbus RTU CRC-16 (polynomial 0xA001, start 0xFFFF) over frames written as space-separated
    /// hex bytes; the CRC is written low byte first.
    /// </summary>
    public static class CRC
    {
        /// <summary>
        /// The frame with its CRC appended: "01 03 00 00 00 10" gives "01 03 00 00 00 10 44 06".
        /// </summary>
        public static string DataCRC(string strData)
        {
            string strFrame = string.Join(" ", strData.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            return strFrame + " " + CRCCalc(strFrame);
        }

        /// <summary>
        /// The CRC of all bytes as "LL HH"; over a whole frame with its CRC it is "00 00".
        /// </summary>
        public static string CRCCalc(string strData)
        {
            int crc = 0xFFFF;
            foreach (string strByte in strData.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                crc ^= Convert.ToByte(strByte, 16);
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return (crc & 0xFF).ToString("X2") + " " + (crc >> 8).ToString("X2");
        }
    }
}

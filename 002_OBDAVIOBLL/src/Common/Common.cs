using System;
using System.Diagnostics;

namespace TCS.Common
{
    /// <summary>
    /// Number-to-frame helpers and the on-screen keyboards.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// "00C8" gives 200.
        /// </summary>
        public static int GetHexToValue(string strHex)
        {
            return Convert.ToInt32(strHex, 16);
        }

        /// <summary>
        /// "200" gives "C8"; blank gives "".
        /// </summary>
        public string DataX2(string strData)
        {
            string strTemp = string.Empty;
            if (!string.IsNullOrEmpty(strData.Trim()))
            {
                strTemp = Convert.ToInt32(strData).ToString("X2");
            }
            return strTemp;
        }

        /// <summary>
        /// Tenths: "12.5" gives "7D"; blank gives "".
        /// </summary>
        public string DataX10X2(string strData)
        {
            string strTemp = string.Empty;
            if (!string.IsNullOrEmpty(strData))
            {
                strTemp = Convert.ToInt32(Convert.ToDecimal(strData) * 10).ToString("X2");
            }
            return strTemp;
        }

        /// <summary>
        /// "7D" gives "00 7D", "3E8" gives "03 E8"; only the first four digits are kept.
        /// </summary>
        public string StrToByte(string strTemp)
        {
            if (strTemp.Length <= 2)
            {
                return "00 " + strTemp;
            }
            if (strTemp.Length == 3)
            {
                strTemp = "0" + strTemp;
            }
            return strTemp.Substring(0, 2) + " " + strTemp.Substring(2, 2);
        }

        /// <summary>
        /// Windows touch keyboard.
        /// </summary>
        public static void OpenTouchKeyBoard()
        {
            Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + @"\microsoft shared\ink\TabTip.exe");
        }

        /// <summary>
        /// Windows on-screen keyboard.
        /// </summary>
        public static void OpenOSKKeyBoard()
        {
            Process.Start("osk.exe");
        }
    }
}

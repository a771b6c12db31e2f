using System.Collections.Generic;
using System.Windows.Forms;

namespace TCS
{
    /// <summary>
    /// Keypad for the CTS times T1 to T4, FrmKeyboard with a decimal point key. The caller sends
    /// the time in tenths of a second, so only 0.1 to 999.9 is taken.
    /// </summary>
    public class FrmKeyboardCTS : FrmKeyboard
    {
        public FrmKeyboardCTS(List<string> strEquipSelected, string strSetFunc)
            : base(strEquipSelected, strSetFunc)
        {
            AddKey(".", "point");
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            decimal dValue;
            RefuseUnless(decimal.TryParse(_strValue, out dValue) && dValue >= 0.1m && dValue <= 999.9m, "CTSData", e);
            base.OnFormClosing(e);
        }
    }
}

using System.Collections.Generic;
using System.Windows.Forms;

namespace TCS
{
    /// <summary>
    /// Keypad for the voltage compensation of a zone, FrmKeyboard with a decimal point key. Only
    /// 1 to 30 is taken; the caller writes the value in hundredths.
    /// </summary>
    public class FrmKeyboardTempCheck : FrmKeyboard
    {
        public FrmKeyboardTempCheck(List<string> strEquipSelected, string strSetFunc)
            : base(strEquipSelected, strSetFunc)
        {
            AddKey(".", "point");
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            decimal dValue;
            RefuseUnless(decimal.TryParse(_strValue, out dValue) && dValue >= 1 && dValue <= 30, "CheckVoltage", e);
            base.OnFormClosing(e);
        }
    }
}

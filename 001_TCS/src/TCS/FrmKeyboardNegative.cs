using System.Windows.Forms;

namespace TCS
{
    /// <summary>
    /// Keypad for the temperature patch, FrmKeyboard with a key that turns the sign of the entry.
    /// The caller reads a whole number, so only -50 to 50 is taken.
    /// </summary>
    public class FrmKeyboardNegative : FrmKeyboard
    {
        private bool _bNegative = false;

        public FrmKeyboardNegative()
        {
            Control tbData = this.Controls["tb_data"];
            // The keys rewrite the box without the sign, so it is put back whenever the box changes.
            tbData.TextChanged += (s, e) =>
            {
                if (_bNegative && !tbData.Text.StartsWith("-"))
                    tbData.Text = "-" + tbData.Text;
            };
            AddKey("-", "minus").Click += (s, e) =>
            {
                _bNegative = !_bNegative;
                tbData.Text = (_bNegative ? "-" : "") + tbData.Text.TrimStart('-');
            };
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            int iValue;
            RefuseUnless(int.TryParse(_strValue, out iValue) && iValue >= -50 && iValue <= 50, "TempPatch", e);
            base.OnFormClosing(e);
        }
    }
}

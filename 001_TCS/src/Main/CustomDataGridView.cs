using System.Windows.Forms;

namespace Main {
    /// <summary>
    /// Enter moves to the next cell instead of committing and moving down; other keys behave as
    /// usual.
    /// </summary>
    public class CustomDataGridView : DataGridView
    {
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Treat the Enter key the same as a Tab key, by specifically
            // handling Keys.Enter and passing the pressed key to ProcessRightKey
            if (keyData == Keys.Enter)
            {
                return ProcessRightKey(keyData);
            }

            return base.ProcessDialogKey(keyData);
        }
    }
}

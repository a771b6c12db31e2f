/*
 * Drives a temperature controller over Modbus from a WinForms form and keeps recipe programs as
 * CSV files. Every device call goes through Run, which executes it on the thread pool and reports
 * the result in lblMsg through BeginInvoke. Each second timer1 shows the newest PV that Poll
 * pushed into the buffer, along with the SV, OP, zone and mode fields Poll wrote, and then queues
 * the next Poll. Segment, Run and Save all read the grid as three parallel lists from ReadGrid,
 * and Save and Load pass the program through listView1 on its way to and from the CSV file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Main {
    /// <summary>
    /// Main form: connects to the controller, shows its values and sends set points, segments and
    /// programs. Device calls block for up to a second, so they run on the thread pool.
    /// </summary>
    public partial class Form1 : Form, IUserManager {
        private readonly Modbus modbus = new Modbus();
        private readonly DataBuffer buffer = new DataBuffer();
        private readonly string programDir = Path.Combine(Environment.CurrentDirectory, "UserData", "Recipe");
        private SetPoint sp;
        /// <summary>
        /// Both flags are written on pool threads and read by the timer; polling is true from the
        /// moment a Poll is queued until it finishes, so at most one is in flight.
        /// </summary>
        private volatile bool connected, polling;
        /// <summary>
        /// Poll writes these on a pool thread and timer1_Tick only displays them, so a tick can
        /// show values from an earlier poll.
        /// </summary>
        private double sv, op, zt;
        private bool auto;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            Directory.CreateDirectory(programDir);
            UserData.bindAllFiles(programDir, cmbProgram);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing the shared flag stops SetPoint's sampling thread when the form closes.
            WrData.Instance.Status = false;
        }

        /// <summary>
        /// Runs a device job on the thread pool and shows how it ended in lblMsg.
        /// </summary>
        private void Run(string name, Func<bool> job)
        {
            lblMsg.Text = name + "...";
            ThreadPool.QueueUserWorkItem(o =>
            {
                bool ok;
                // Any exception from the job is reported as " failed" rather than escaping on the
                // pool thread.
                try { ok = job(); }
                catch (Exception) { ok = false; }
                try { BeginInvoke((Action)(() => lblMsg.Text = name + (ok ? " OK" : " failed"))); }
                catch (InvalidOperationException) { }
            });
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // connected keeps the result of modbusOpen even when WK_Initial then fails, and
            // WK_Initial is skipped when the open fails.
            Run("Connect", () => (connected = modbus.modbusOpen()) && modbus.WK_Initial());
        }

        /// <summary>
        /// Reads the controller off the UI thread; the PV reaches timer1_Tick through the buffer.
        /// </summary>
        private void Poll(object state)
        {
            try
            {
                double pv;
                // The first config flag picks the PV source: the sensors, or the controller's own
                // PV.
                bool ok = UserData.Instance().ReadConfig()[0] ? modbus.Read_SensorsPV(out pv) : modbus.Read_PV(out pv);
                modbus.Read_SV(out sv);
                modbus.Read_OP(out op);
                modbus.Read_ZT(out zt);
                auto = modbus.ReadStatus();
                // Only a successful PV read reaches the buffer; the other values are stored even
                // if their reads fail.
                if (ok)
                    buffer.AddData(pv);
            }
            catch (Exception) { }
            // Reset outside the try, so a throwing read does not stop polling for good.
            polling = false;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            double[] data = buffer.GetDataAndClear();
            // Labels and the curve window are updated only when a new PV arrived since the last
            // tick.
            if (data.Length > 0)
            {
                double pv = data[data.Length - 1];
                lblPV.Text = "PV: " + pv;
                lblSV.Text = "SV: " + sv;
                lblOP.Text = "OP: " + op;
                lblState.Text = "State: " + zt + (auto ? " Auto" : " Manual");
                if (sp != null)
                {
                    sp.SetPV = pv;
                    sp.SetS = sv;
                }
            }
            if (connected && !polling)
            {
                // Set before queuing, so the next tick cannot queue a second Poll while this one
                // is still waiting.
                polling = true;
                ThreadPool.QueueUserWorkItem(Poll);
            }
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // The text is read on the UI thread because the job runs on a pool thread; text that
            // is not a number throws inside the job and shows "Set failed".
            string value = txtSV.Text;
            Run("Set", () => modbus.SetPointControl(Convert.ToDouble(value)));
        }

        private void btnOP_Click(object sender, EventArgs e)
        {
            string value = txtOP.Text;
            Run("Output", () => { modbus.Write_OP(Convert.ToSingle(value)); return true; });
        }

        private void btnSegment_Click(object sender, EventArgs e)
        {
            List<string>[] p = ReadGrid();
            // With no current cell, row 0 is sent. A current cell on the grid's new row has an
            // index one past the lists, so the job throws and shows " failed".
            int i = grid.CurrentCell == null ? 0 : grid.CurrentCell.RowIndex;
            Run("Segment", () => modbus.Segment(p[1][i] == "Time" ? 1 : 0, Convert.ToDouble(p[0][i]), Convert.ToDouble(p[2][i])));
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            List<string>[] p = ReadGrid();
            Run("Run", () => { modbus.Formula_Control(p[0], p[1], p[2]); return true; });
        }

        private void btnHold_Click(object sender, EventArgs e)
        {
            // 4 holds the program, 2 runs it on.
            int n = btnHold.Text == "Hold" ? 4 : 2;
            Run(btnHold.Text, () => { modbus.Hold(n); return true; });
            btnHold.Text = n == 4 ? "Continue" : "Hold";
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            WrData.Instance.Status = false;
            btnHold.Text = "Hold";
            Run("Stop", () => { modbus.Stop(); return true; });
        }

        private void btnCurve_Click(object sender, EventArgs e)
        {
            // A closed SetPoint is disposed, so a fresh one is made; Status is set before
            // UpdateData so sampling runs from the start.
            if (sp == null || sp.IsDisposed)
            {
                sp = new SetPoint();
                WrData.Instance.Status = true;
                sp.UpdateData();
                sp.Show();
            }
            sp.Activate();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (cmbProgram.Text == "")
                return;
            List<string>[] p = ReadGrid();
            // The list is rebuilt from the grid, numbered from 1, because the CSV is written from
            // listView1 and not from the grid.
            listView1.Items.Clear();
            for (int i = 0; i < p[0].Count; i++)
                listView1.Items.Add(new ListViewItem(new[] { (i + 1).ToString(), p[0][i], p[1][i], p[2][i] }));
            try
            {
                UserData.Instance().SaveListViewToCSv(ProgramPath(), listView1);
                lblMsg.Text = "Save OK";
            }
            catch (Exception)
            {
                lblMsg.Text = "Save failed";
            }
            // The combo is refilled even when saving fails.
            UserData.bindAllFiles(programDir, cmbProgram);
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (!File.Exists(ProgramPath()))
                return;
            listView1.Items.Clear();
            UserData.Instance().GetCSVToListView(ProgramPath(), listView1);
            grid.Rows.Clear();
            foreach (ListViewItem item in listView1.Items)
            {
                // The file's row number is not read back, so the rows are numbered again.
                item.Text = (item.Index + 1).ToString();
                // Sub-items 1 to 3 hold SV, mode and parameter; sub-item 0 is the number.
                grid.Rows.Add(item.SubItems[1].Text, item.SubItems[2].Text, item.SubItems[3].Text);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            UserData.Instance().Delete(ProgramPath());
            UserData.bindAllFiles(programDir, cmbProgram);
        }

        /// <summary>
        /// Programs are saved as NAME.CSV, the extension bindAllFiles strips.
        /// </summary>
        private string ProgramPath()
        {
            // For a combo text of "A" this gives programDir\A.CSV.
            return Path.Combine(programDir, cmbProgram.Text + ".CSV");
        }

        /// <summary>
        /// The grid's rows as three lists: SV, mode ("Speed" or "Time") and parameter.
        /// </summary>
        private List<string>[] ReadGrid()
        {
            var p = new[] { new List<string>(), new List<string>(), new List<string>() };
            foreach (DataGridViewRow row in grid.Rows)
                if (!row.IsNewRow)
                    for (int c = 0; c < 3; c++)
                        p[c].Add(Convert.ToString(row.Cells[c].Value));
            return p;
        }
    }
}

/*
 * Runs Form1 in a temporary working directory that each test gets for itself, clicks its buttons,
 * and reads the registers back through Dev, a second Modbus client, to check what the form wrote.
 * Each test builds a Ui inside using. Its Dispose closes every open form, clears
 * WrData.Instance.Status so that sampling stops, and removes the directory. Wait pumps the message
 * loop while it polls, so the form can handle events and update its labels while the test thread
 * waits. Several tests preset registers through Dev to values unlike the expected ones, so a
 * passing assert shows that the form really wrote them. Reflection reaches private fields of
 * Form1, Modbus and SetPoint.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using HslCommunication.ModBus;
using Main;
using Xunit;

// Drives Form1 through its buttons against the device stand-in (stubs/controller.py on 127.0.0.1:502)
// and reads back what reached the device with a second client. Needs Xvfb and MONO_IOMAP=all.
public class MainTests
{
    /// <summary>
    /// One open main form per test, plus the client that inspects the device. Files the form writes
    /// land under dir, because the working directory is switched there before Form1 is built.
    /// </summary>
    class Ui : IDisposable
    {
        public readonly Form1 Form;
        public readonly ModbusTcpNet Dev = new ModbusTcpNet("127.0.0.1", 502, 1);
        readonly string oldDir = Environment.CurrentDirectory;
        readonly string dir = Path.Combine(Path.GetTempPath(), "tcs-" + Guid.NewGuid().ToString("N"));

        public Ui()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            Form = new Form1();
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Searches nested controls too. A missing name makes the [0] index throw rather than
        /// return null.
        /// </summary>
        public T Get<T>(string name) where T : Control { return (T)Form.Controls.Find(name, true)[0]; }
        public string Text(string name) { return Get<Control>(name).Text; }
        public DataGridView Grid { get { return Get<DataGridView>("grid"); } }
        /// <summary>
        /// A failed read gives the default Content of 0 instead of throwing, so a broken device
        /// link shows up as a wrong value in an assert.
        /// </summary>
        public ushort U16(string address) { return Dev.ReadUInt16(address).Content; }
        public float F32(string address) { return Dev.ReadFloat(address).Content; }

        /// <summary>
        /// Polls about every 20 ms until done is true or ms passes, then asserts once more. On a
        /// timeout the message carries lblMsg, which usually holds the form's failure text.
        /// </summary>
        public void Wait(Func<bool> done, int ms = 8000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done(), "timed out; lblMsg = " + Text("lblMsg"));
        }

        // Clicks a button and waits for the job's result in lblMsg.
        public void Click(string button, string result = null)
        {
            Get<Button>(button).PerformClick();
            // With no expected result the click returns at once, and any work it started may still
            // be running.
            if (result != null)
                Wait(() => Text("lblMsg") == result);
        }

        public void Connect() { Click("btnConnect", "Connect OK"); }

        public void Dispose()
        {
            // ToList takes a copy first, because closing a form removes it from
            // Application.OpenForms, which cannot change while it is being enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Close();
            WrData.Instance.Status = false;
            Application.DoEvents();
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void Connect_SetsConstantTemperatureMode()
    {
        using (var ui = new Ui())
        {
            // Presets mode, register 273 and register 3 to values that Connect must overwrite, so
            // the expected 1, 1, 0 proves that Connect wrote them.
            ui.Dev.Write("23", (ushort)2); ui.Dev.Write("273", (ushort)0); ui.Dev.Write("3", (ushort)50);
            ui.Connect();
            Assert.Equal(new ushort[] { 1, 1, 0 }, new[] { ui.U16("23"), ui.U16("273"), ui.U16("3") });
        }
    }

    [Fact]
    public void Monitor_ValuesReachFormAndCurve_SensorProfileReadsRegister1()
    {
        using (var ui = new Ui())
        {
            ui.Connect();
            ui.Click("btnCurve");
            // The labels asserted below tie these addresses together: 32772 holds SV, 32774 holds
            // OP, 32770 holds PV, and register 1 holds the sensor PV used later.
            ui.Dev.Write("32772", 100f); ui.Dev.Write("32774", 42.5f); ui.Dev.Write("1", 55.5f);
            ui.Dev.Write("23", (ushort)2); ui.Dev.Write("273", (ushort)0); ui.Dev.Write("32770", 123.456f);
            ui.Wait(() => ui.Text("lblPV") == "PV: 123.456");
            Assert.Equal(new[] { "SV: 100", "OP: 42.5", "State: 2 Auto" }, new[] { ui.Text("lblSV"), ui.Text("lblOP"), ui.Text("lblState") });
            // btnCurve opened the SetPoint window. Single throws unless exactly one is open.
            var chart = Application.OpenForms.OfType<SetPoint>().Single().T_SP;
            ui.Wait(() => Has(chart.Series["PV"], 123.456));
            Assert.True(Has(chart.Series["SV"], 100));

            // A config line "0" selects the sensor-only device: PV then comes from register 1.
            Directory.CreateDirectory("UserData/Config");
            // The relative path resolves inside the test's own directory set up by Ui.
            File.WriteAllText("UserData/Config/config.txt", "0\n");
            ui.Wait(() => ui.Text("lblPV") == "PV: 55.5");
        }
    }

    [Fact]
    public void SetPoint_WritesTargetAndAuto()
    {
        using (var ui = new Ui())
        {
            ui.Connect();
            ui.Get<TextBox>("txtSV").Text = "80.5";
            ui.Click("btnSet", "Set OK");
            // 80.5 is exact in single precision, so the register's float compares equal.
            Assert.Equal(80.5f, ui.F32("32772"));
            Assert.Equal(0, ui.U16("273"));
        }
    }

    [Fact]
    public void Output_WritesOP()
    {
        using (var ui = new Ui())
        {
            ui.Connect();
            ui.Get<TextBox>("txtOP").Text = "33.3";
            ui.Click("btnOP", "Output OK");
            // The exact float compare needs the form to write the same single-precision rounding
            // of 33.3 that the literal 33.3f has.
            Assert.Equal(33.3f, ui.F32("32774"));
        }
    }

    [Fact]
    public void Segment_SendsSelectedRow()
    {
        using (var ui = new Ui())
        {
            ui.Connect();
            // Presets 8344 to 9, so the 0 expected below proves that the segment send cleared it.
            ui.Dev.Write("8344", (ushort)9);
            ui.Grid.Rows.Add("10", "Time", "5");
            ui.Grid.Rows.Add("150", "Speed", "2.5");
            // Makes the second row (150, Speed, 2.5) current; the segment send uses that row, not
            // the first.
            ui.Grid.CurrentCell = ui.Grid.Rows[1].Cells[0];
            ui.Click("btnSegment", "Segment OK");
            Assert.Equal(150f, ui.F32("49442"));
            // The speed 2.5 arrives in 8338 as 25, so it is sent in tenths. Register 23 ends at 2
            // and 273 at 0.
            Assert.Equal(new ushort[] { 1, 25, 0, 2, 0 }, new[] { ui.U16("8336"), ui.U16("8338"), ui.U16("8344"), ui.U16("23"), ui.U16("273") });
        }
    }

    [Fact]
    public void Program_Of17Rows_UsesSecondBlockFromRow16()
    {
        using (var ui = new Ui())
        {
            ui.Connect();
            ui.Dev.Write("9768", (ushort)0); ui.Dev.Write("9776", (ushort)5); ui.Dev.Write("52306", 0f); ui.Dev.Write("52308", 0u);
            // Rows alternate: even indexes are Time rows with 30, odd indexes are Speed rows with
            // 1.5, and targets run from 20 to 36.
            for (int i = 0; i < 17; i++)
                ui.Grid.Rows.Add((20 + i).ToString(), i % 2 == 1 ? "Speed" : "Time", i % 2 == 1 ? "1.5" : "30");
            ui.Click("btnRun", "Run OK");
            // Besides the counters in 8336, 8344 and 8346, the 17 rows set 9768 to 2 from its
            // preset 0 and 9776 to 0 from its preset 5.
            Assert.Equal(new ushort[] { 2, 1, 15, 2, 0, 2, 0 }, new[] { ui.U16("8336"), ui.U16("8344"), ui.U16("8346"), ui.U16("9768"), ui.U16("9776"), ui.U16("23"), ui.U16("273") });
            // Row 0's target is at 49442 and row 1's at 49458, 16 registers on. Row 16, with
            // target 36, lands in the second block at 52306 instead.
            Assert.Equal(new[] { 20f, 21f, 36f }, new[] { ui.F32("49442"), ui.F32("49458"), ui.F32("52306") });
            // Time values are read as 32-bit integers, not floats: row 0 at 49444 and row 16 at
            // 52308 both hold 30.
            Assert.Equal(new uint[] { 30, 30 }, new[] { Read32(ui, "49444"), Read32(ui, "52308") });
        }
    }

    /// <summary>
    /// Compares with exact double equality, so a point matches only if the form stored exactly y.
    /// </summary>
    static bool Has(Series series, double y)
    {
        return Enumerable.Range(0, series.Points.Count).Any(i => series.Points[i].YValues[0] == y);
    }

    /// <summary>
    /// Joins two registers high word first, the same order Write(string, uint) uses.
    /// </summary>
    static uint Read32(Ui ui, string address)
    {
        var r = ui.Dev.ReadUInt16(address, 2).Content;
        return (uint)r[0] << 16 | r[1];
    }

    [Fact]
    public void Hold_TogglesHoldAndRun()
    {
        using (var ui = new Ui())
        {
            ui.Connect();
            ui.Click("btnHold", "Hold OK");
            // Hold moves the mode register from 2 to 4, and the second click returns it to 2 with
            // the message "Continue OK".
            Assert.Equal(4, ui.U16("23"));
            ui.Click("btnHold", "Continue OK");
            Assert.Equal(2, ui.U16("23"));
        }
    }

    [Fact]
    public void Stop_ResetsControllerAndEndsSampling()
    {
        using (var ui = new Ui())
        {
            ui.Connect();
            // Marks sampling as running, so the assert at the end shows that Stop cleared it.
            WrData.Instance.Status = true;
            ui.Dev.Write("23", (ushort)2); ui.Dev.Write("273", (ushort)0); ui.Dev.Write("3", (ushort)50);
            ui.Click("btnStop", "Stop OK");
            Assert.Equal(new ushort[] { 1, 1, 0 }, new[] { ui.U16("23"), ui.U16("273"), ui.U16("3") });
            Assert.False(WrData.Instance.Status);
        }
    }

    [Fact]
    public void Curve_AddsPoints_ShowsHoverValue_Clears()
    {
        using (var ui = new Ui())
        {
            ui.Click("btnCurve");
            var sp = Application.OpenForms.OfType<SetPoint>().Single();
            sp.SetPV = 60;
            ui.Wait(() => sp.T_SP.Series["PV"].Points.Count >= 3);   // the first may predate SetPV
            // Hovers 50 pixels from the chart's right edge; the label shows the value there to two
            // decimals.
            sp.T_SP_MouseMove(sp.T_SP, new MouseEventArgs(MouseButtons.None, 0, sp.T_SP.Width - 50, 100, 0));
            Assert.Contains("Value: 60.00", sp.lblCoordinates.Text);

            WrData.Instance.Status = false;
            var end = DateTime.Now.AddSeconds(1.5);
            ui.Wait(() => DateTime.Now > end);   // the sampler stops within its one-second sleep
            // button2 asks for confirmation in a modal dialog, and PerformClick does not return
            // until that dialog closes. This timer keeps ticking inside the dialog's message loop
            // and answers Yes on every form that is neither the SetPoint window nor the main form.
            var yes = new System.Windows.Forms.Timer { Interval = 200 };
            yes.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != sp && f != ui.Form).ToList())
                    f.DialogResult = DialogResult.Yes;
            };
            yes.Start();
            sp.button2.PerformClick();
            yes.Dispose();
            // Both series must be empty after the confirmed clear.
            Assert.Equal(0, sp.T_SP.Series["PV"].Points.Count + sp.T_SP.Series["SV"].Points.Count);

            // Closing the window ends its sampling even while the curve runs.
            WrData.Instance.Status = true;
            // Starts sampling again, so closing the window has a running sampler to stop.
            sp.UpdateData();
            sp.Close();
            end = DateTime.Now.AddSeconds(1.5);
            ui.Wait(() => DateTime.Now > end);
            // Reads SetPoint's private tf through reflection; after the close it must be false.
            Assert.False((bool)typeof(SetPoint).GetField("tf", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sp));
        }
    }

    [Fact]
    public void Programs_SaveListLoadDelete()
    {
        using (var ui = new Ui())
        {
            var name = ui.Get<ComboBox>("cmbProgram");
            ui.Grid.Rows.Add("100", "Speed", "5");
            ui.Grid.Rows.Add("50", "Time", "60");
            name.Text = "P1";
            ui.Click("btnSave");
            // Each row is saved as its 1-based index, then the three cells, then a trailing comma.
            Assert.Equal(new[] { "1,100,Speed,5,", "2,50,Time,60," }, File.ReadAllLines("UserData/Recipe/P1.CSV"));
            Assert.Contains("P1", name.Items.Cast<string>());

            ui.Grid.Rows.Clear();
            name.Text = "P1";
            ui.Click("btnLoad");
            // IsNewRow drops the empty row that the grid keeps for new input.
            Assert.Equal(new[] { "100", "Speed", "5", "50", "Time", "60" },
                ui.Grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).SelectMany(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value)));

            ui.Click("btnDelete");
            Assert.False(File.Exists("UserData/Recipe/P1.CSV"));
            Assert.DoesNotContain("P1", name.Items.Cast<string>());

            // A folder in the program's place: the save says it failed, and Delete removes the folder.
            Directory.CreateDirectory("UserData/Recipe/P3.CSV");
            name.Text = "P3";
            // The folder blocks writing the file, so lblMsg must become "Save failed".
            ui.Click("btnSave", "Save failed");
            name.Text = "P3";
            ui.Click("btnDelete");
            Assert.False(Directory.Exists("UserData/Recipe/P3.CSV"));
        }
    }

    [Fact]
    public void Factory_CreatesMainForm()
    {
        // The factory's result must be the main form itself.
        using (var form = (Form)UserManagerFactory.CreateUserManager())
            Assert.IsType<Form1>(form);
    }

    [Fact]
    public void Connect_WithNoDevice_Fails()
    {
        using (var ui = new Ui())
        {
            // Binds to port 0 to get a free port from the system and then releases it, so nothing
            // listens there and the connection is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            const BindingFlags priv = BindingFlags.NonPublic | BindingFlags.Instance;
            // Swaps the ModbusTcpNet inside Form1's private Modbus wrapper for one aimed at that
            // dead port.
            var modbus = typeof(Form1).GetField("modbus", priv).GetValue(ui.Form);
            typeof(Modbus).GetField("modbus", priv).SetValue(modbus, new ModbusTcpNet("127.0.0.1", port, 1));
            ui.Click("btnConnect", "Connect failed");
            // After the failed connect the wrapper must report that it is not connected.
            Assert.False(((Modbus)modbus).ReadStatus());
        }
    }

    [Fact]
    public void SavingEmptyProgram_WritesNothing()
    {
        using (var ui = new Ui())
        {
            var name = ui.Get<ComboBox>("cmbProgram");
            ui.Grid.Rows.Add("100", "Speed", "5");
            name.Text = "P2";
            ui.Click("btnSave");
            ui.Grid.Rows.Clear();
            name.Text = "P2";
            // Saving a second time, now with no rows, must leave the earlier file as it was.
            ui.Click("btnSave");
            Assert.Equal(new[] { "1,100,Speed,5," }, File.ReadAllLines("UserData/Recipe/P2.CSV"));
        }
    }
}

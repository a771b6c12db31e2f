/*
 * Checks the data and protocol layer against a database built anew for each test by FreshDatabase.
 * The tests cover the zone and mould queries, the SQL transaction helper, the CRC and value
 * encoding of serial frames, and a real serial exchange. Map turns query results into model arrays
 * the same way the program does, so a type mismatch between schema and model fails here. The
 * serial test runs socat to create two linked pseudo-terminals: one SerialPortCtrol plays the bus
 * and the other plays the device.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TCS.BLL;
using TCS.Common;
using TCS.DataAccess;
using TCS.DataOperate;
using TCS.Model;
using Xunit;

// The data and protocol layer (002 TCS.BLL) as the program calls it.
public class TcsDataTests : FreshDatabase
{
    // The column-to-property copy of MonitorCB.DataEquipList: a column type that differs from the
    // property type throws here, as it would in MonitorCB's constructor.
    private static T[] Map<T>(DataSet ds) where T : new()
    {
        DataTable dt = ds.Tables[0];
        return dt.Rows.Cast<DataRow>().Select(row =>
        {
            T item = new T();
            foreach (var p in typeof(T).GetProperties().Where(p => dt.Columns.Contains(p.Name)))
            {
                p.SetValue(item, row[p.Name] == DBNull.Value ? null : row[p.Name], null);
            }
            return item;
        }).ToArray();
    }

    [Fact]
    public void GetEquipData_ReadsEnabledZonesOfTheShippedSchemaInOrder()
    {
        equipModel[] zones = Map<equipModel>(new Test().GetEquipData());

        // All 36 zones come back enabled and ordered by ID; equipID is decimal, matching the
        // column type.
        Assert.Equal(Enumerable.Range(1, 36).Select(i => (decimal)i), zones.Select(z => z.equipID));
    }

    [Fact]
    public void GetEquipDataPage_Holds36EnabledZonesAPage()
    {
        // BackgroundSet's zone count: the parameter is in the second statement.
        new EquipOperator().UpdateIsEnable("40");

        // A page holds 36 zones, so after enabling 40 zones page 1 is full and page 2 holds the
        // remaining IDs 37 to 40.
        Assert.Equal(36, new Test().GetEquipData(1).Tables[0].Rows.Count);
        Assert.Equal(new decimal[] { 37, 38, 39, 40 }, Map<equipModel>(new Test().GetEquipData(2)).Select(z => z.equipID));
    }

    [Fact]
    public void GetEquipModelData_GivesTheMouldSlotsByNumber()
    {
        equipModelSave[] moulds = Map<equipModelSave>(new Test().GetEquipModelData());

        Assert.Equal(72, moulds.Length);
        // For mould group n = 2, the slots with 36 < ModelTypeID <= 72 make up exactly half of the
        // 72.
        Assert.Equal(36, moulds.Count(t => t.ModelTypeID <= 2 * 36 && t.ModelTypeID > (2 - 1) * 36));
    }

    [Fact]
    public void ExecuteSqlTran_CommitsAllOrRollsBackAndThrows()
    {
        // MonitorCB.SaveModel: StringBuilders, one of them holding two statements.
        StringBuilder save = new StringBuilder("delete from tb_ModelTypeE where ModelID='1';");
        save.Append("insert into tb_ModelTypeE(equipID,modelID) values ('1','1');");
        // The first StringBuilder holds a delete and an insert; both it and the second insert
        // commit together.
        DbHelperSQLite.ExecuteSqlTran(new ArrayList { save, new StringBuilder("insert into tb_ModelTypeE(equipID,modelID) values ('2','1');") });

        ArrayList failing = new ArrayList { new StringBuilder("delete from tb_ModelTypeE where ModelID='1';"), new StringBuilder("insert into tb_nothing values (1);") };
        Assert.ThrowsAny<Exception>(() => DbHelperSQLite.ExecuteSqlTran(failing));
        // The missing table makes the batch throw and roll back, so its delete has no effect and
        // the two rows inserted earlier remain.
        Assert.Equal(2, DbHelperSQLite.Query("select * from tb_ModelTypeE where ModelID='1'").Tables[0].Rows.Count);
    }

    [Fact]
    public void Crc_MatchesTheFramesInTheCode()
    {
        string[] frames = { "00 06 00 01 00 02 58 1A", "FF 03 00 04 00 01 D0 15", "FF 03 00 05 00 01 81 D5", "FF 03 00 06 00 01 71 D5", "FF 05 00 03 00 00 28 14",
            SysSetting.orderTempUnitC, SysSetting.orderTempUnitF, SysSetting.orderLineTypeJ, SysSetting.orderLineTypeK };
        foreach (string frame in frames)
        {
            // Each frame's first 17 characters are six hex bytes; DataCRC appends the two CRC
            // bytes, which must match the frame.
            Assert.Equal(frame, CRC.DataCRC(frame.Substring(0, 17)));
            // A Modbus CRC-16 taken over a frame that already includes its own CRC yields zero,
            // hence "00 00".
            Assert.Equal("00 00", CRC.CRCCalc(frame));
        }
        // MonitorMold: address + order constant, which starts with a blank.
        Assert.Equal("0A 06 00 0D 00 00 " + CRC.CRCCalc("0A 06 00 0D 00 00"), CRC.DataCRC("0A" + SysSetting.orderOnOFFStateOFF));
        // A single changed CRC byte breaks that zero check.
        Assert.NotEqual("00 00", CRC.CRCCalc("FF 03 00 04 00 01 D0 16"));
    }

    [Fact]
    public void Common_EncodesTheValuesOfTheParameterFrames()
    {
        TCS.Common.Common common = new TCS.Common.Common();

        // MonitorCBEquipParam: high alarm 250.5 degrees in tenths, then the reply is read back.
        string frame = CRC.DataCRC("0A" + SysSetting.orderAlarmTempH + common.StrToByte(common.DataX10X2("250.5")));
        // 250.5 times 10 is 2505, which is 0x09C9, so the value bytes are "09 C9".
        Assert.Equal("0A 06 00 07 09 C9", frame.Substring(0, 17));
        // Characters 12 to 13 and 15 to 16 are those two value bytes, and together they decode
        // back to 2505.
        Assert.Equal(2505, TCS.Common.Common.GetHexToValue(frame.Substring(12, 2) + frame.Substring(15, 2)));
        Assert.Equal("03 E8", common.StrToByte(common.DataX2("1000")));
        // A blank value gives an empty string rather than a byte pair.
        Assert.Equal("", common.DataX2(" "));
    }

    // socat stands in for the device. Under Mono 6.8 opening a pty needs tests/ptyshim.c preloaded.
    [Fact]
    public void SerialPortCtrol_SendsAndReceivesThroughASerialPair()
    {
        string link = Path.Combine(Path.GetTempPath(), "tcs-" + Guid.NewGuid().ToString("N"));
        Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + "1 pty,raw,echo=0,link=" + link + "2") { UseShellExecute = false });
        SerialPortCtrol bus = new SerialPortCtrol();
        SerialPortCtrol device = new SerialPortCtrol();
        try
        {
            // Waits up to about five seconds (50 tries of 100 ms) for socat to create both links.
            for (int i = 0; i < 50 && !(File.Exists(link + "1") && File.Exists(link + "2")); i++)
            {
                Thread.Sleep(100);
            }
            bus.SendData("FF 03 00 04 00 01 D0 15");   // closed: nothing happens
            bus.OpenComm(link + "1", 115200);
            device.OpenComm(link + "2", 115200);
            // With nothing received yet, a read gives an empty string.
            Assert.Equal("", bus.ReceiveData());

            // Lower case and the double space are normalised: the device sees the upper-case,
            // single-spaced frame with its CRC.
            bus.SendData(CRC.DataCRC("ff 03 00 04  00 01"));
            Thread.Sleep(200);
            Assert.Equal("FF 03 00 04 00 01 D0 15", device.ReceiveData());
            device.SendData(CRC.DataCRC("FF 03 02 00 FA"));
            Thread.Sleep(200);
            string reply = bus.ReceiveData();
            Assert.Equal(CRC.DataCRC("FF 03 02 00 FA"), reply);
            Assert.Equal("00 00", CRC.CRCCalc(reply.Trim()));
            // The reply was used up by the previous read, so a second read is empty.
            Assert.Equal("", bus.ReceiveData());

            string msg = "x";
            bus.CloseCom(ref msg);
            // A successful close sets the message to empty.
            Assert.Equal("", msg);
            Assert.False(bus._Com.IsOpen);
        }
        finally
        {
            // Closes both ports, then ends socat and removes its links, even when an assert above
            // failed.
            string msg = "";
            device.CloseCom(ref msg);
            bus.CloseCom(ref msg);
            socat.Kill();
            socat.WaitForExit();
            File.Delete(link + "1");
            File.Delete(link + "2");
        }
    }
}

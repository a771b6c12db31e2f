using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TCS;
using TCS.Common;
using TCS.DataAccess;
using TCS.DataOperate;
using Xunit;

// The start of MonitorCB and the keypad of the zone page, through the program's own calls.
public class TcsStartTests : FreshDatabase
{
    [Fact]
    public void Start_ANewDatabaseHoldsTheSettingsTheConstructorReadsInTheFormItConverts()
    {
        // MonitorCB(): GetSysBackPic, then OpenComm with GetComPort.
        string picture, port;
        int baud;
        EquipOperator.GetSysBackPic(out picture);
        EquipOperator.GetComPort(out port, out baud);
        Assert.Equal("", picture);
        Assert.Equal("COM1", port);
        Assert.Equal(115200, baud);

        // GetTempPoint, GetGlueDetectValue, GetTempPatchValue, ParamValueBind, ParamSetInial,
        // InitialReadMoldSensorState and GetStandby02 read tb_equipSet by the SysSetting names.
        var stored = new Dictionary<string, string>
        {
            { SysSetting.strSetSensorType, "J" }, { SysSetting.strSetTempUnit, "C" }, { SysSetting.strSetSensorEnable, "ON" },
            { SysSetting.strSetEquipEnable, "OFF" }, { SysSetting.strSetTimeSequence, "OFF" }, { SysSetting.strSetTempPoint, "OFF" },
            { SysSetting.strSetWaitTime, "10" }, { SysSetting.strSetStandbyPercent, "30" }, { SysSetting.strSetSoftStartTime, "3" },
            { SysSetting.strSetEquipEnableTime, "0" }, { SysSetting.strSetTempPatch, "0" }, { SysSetting.strSetGlueDetectAlarmData, "0" },
            { SysSetting.strSetWaitTime01, "10" }, { SysSetting.strSetStandbyPercent01, "30" }, { SysSetting.strSetStandbyPercent02, "30" },
        };
        Assert.Equal(stored, stored.ToDictionary(s => s.Key, s => EquipOperator.GetEquipSet(s.Key)));

        // GetTempPatchValue converts without a try, so anything but a whole number stops the start;
        // ParamValueBind turns the standby time into the frame value of SetStandbyTime.
        Assert.Equal(0, Convert.ToInt32(EquipOperator.GetEquipSet(SysSetting.strSetTempPatch)));
        Assert.Equal(0, Convert.ToInt32(EquipOperator.GetEquipSet(SysSetting.strSetGlueDetectAlarmData)));
        Assert.Equal("0A", Convert.ToInt32(EquipOperator.GetEquipSet(SysSetting.strSetWaitTime)).ToString("X2"));
    }

    [Fact]
    public void Keypad_TemperatureAndPercentQueueOneWriteForEachSelectedZone()
    {
        // EquipSet("Temp"/"Percent"): GetCheckEquip gives zones 1 and 12 as hex addresses.
        List<string> selected = new List<string> { 1.ToString("X2"), 12.ToString("X2") };
        SysSetting.isDetectTemp = false;

        // SureFunc's "Temp" case: tenths of the entry, as two bytes, to register 03.
        using (FrmKeyboard fk = Type(new FrmKeyboard(selected, "Temp"), "200"))
        {
            fk.SetTemp(fk.StrToByte(fk.DataX10X2(fk.Controls["tb_data"].Text.Trim())));
        }
        Assert.Equal(new[] { "01 06 00 03 07 D0 7A 66", "01 06 00 03 07 D0 7A 66", "0C 06 00 03 07 D0 7B 7B", "0C 06 00 03 07 D0 7B 7B" }, SysSetting.strSendBufferList);
        Assert.Equal(Enumerable.Repeat("FF 05 00 03 00 00 28 14", 4), SysSetting.strSendBufferListAllOrder);
        Assert.True(SysSetting.isDetectTemp);
        Assert.All(SysSetting.strSendBufferList, f => Assert.Equal("00 00", CRC.CRCCalc(f)));

        // SureFunc's "Percent" case: the entry as two bytes, to register 01.
        SysSetting.strSendBufferList.Clear();
        using (FrmKeyboard fk = Type(new FrmKeyboard(selected, "Percent"), "45"))
        {
            fk.SetPercent(fk.StrToByte(fk.DataX2()));
        }
        Assert.Equal(new[] { "01 06 00 01 00 2D 18 17", "01 06 00 01 00 2D 18 17", "0C 06 00 01 00 2D 19 0A", "0C 06 00 01 00 2D 19 0A" }, SysSetting.strSendBufferList);
    }

    [Fact]
    public void Keypad_StandbyPercentAndSoftStartAreQueuedAsOneRegisterWrites()
    {
        // The parameter page's boxes (TextBox_MouseDown): SureFunc's "SetStandbyPercent" case writes
        // register 0B of zones 01 to 72, its "SetSoftStartTime" case register 04 at address 00.
        using (FrmKeyboard fk = Type(new FrmKeyboard(new List<string>(), "SetStandbyPercent"), "30"))
        {
            fk.SetStandbyPercent(fk.StrToByte(fk.DataX2()));
        }
        using (FrmKeyboard fk = Type(new FrmKeyboard(new List<string>(), "SetSoftStartTime"), "3"))
        {
            fk.SetSoftStartTime(fk.StrToByte(fk.DataX2()));
        }
        Assert.Contains("01 06 00 0B 00 1E 78 00", SysSetting.strSendBufferList);
        Assert.Contains("48 06 00 0B 00 1E 76 59", SysSetting.strSendBufferList);
        Assert.Contains("00 06 00 04 00 03 89 DB", SysSetting.strSendBufferList);
        Assert.Equal(2 * 73, SysSetting.strSendBufferList.Count);
    }

    // Presses the keypad's digit keys. OK (SureFunc) is left out: it refers to the WPF TCSMessageBox,
    // which Mono cannot load, so the tests call the frame builders that SureFunc calls.
    private static FrmKeyboard Type(FrmKeyboard fk, string digits)
    {
        fk.Show();
        foreach (char c in digits)
        {
            fk.Controls.OfType<Button>().Single(b => (string)b.Tag == c.ToString()).PerformClick();
        }
        return fk;
    }
}

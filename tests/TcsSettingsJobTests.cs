using System;
using System.Collections.Generic;
using TCS;
using TCS.Common;
using Xunit;

// The parameter page's keypad (MonitorCB.TextBox_MouseDown opens FrmKeyboard with the box name).
// SureFunc itself names WPF message boxes, which Mono cannot load, so its steps after the range
// check are taken here as it takes them: DataX2, StrToByte, then the setter that queues the frames.
public class TcsSettingsJobTests : IDisposable
{
    public TcsSettingsJobTests()
    {
        SysSetting.strSendBufferList.Clear();
    }

    public void Dispose()
    {
        SysSetting.strSendBufferList.Clear();
    }

    [Fact]
    public void Keypad_StandbyPercentAndSoftStart_AreQueuedAsOneRegisterWrites()
    {
        using (FrmKeyboard fk = new FrmKeyboard(new List<string>(), "SetStandbyPercent"))
        {
            fk.Controls["tb_data"].Text = "30";
            fk.SetStandbyPercent(fk.StrToByte(fk.DataX2()));
            fk.Controls["tb_data"].Text = "3";
            fk.SetSoftStartTime(fk.StrToByte(fk.DataX2()));
        }

        Assert.Contains("01 06 00 0B 00 1E 78 00", SysSetting.strSendBufferList);
        Assert.Contains("48 06 00 0B 00 1E 76 59", SysSetting.strSendBufferList);
        Assert.Contains("00 06 00 04 00 03 89 DB", SysSetting.strSendBufferList);
        Assert.Equal(2 * 73, SysSetting.strSendBufferList.Count);
    }
}

/*
 * Drives EquipOperator's static storage calls in the order the windows make them, writing a value
 * and reading it back through the same class. The expected results show rules the calls keep:
 * unknown setting names are refused, zone lists come back in zone order, and a batch is committed
 * as a whole.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using TCS.Common;
using TCS.DataAccess;
using TCS.DataOperate;
using Xunit;

// EquipOperator (001 TCS) on a database made from the shipped schema, called as the windows call it.
public class TcsEquipOperatorTests : FreshDatabase
{
    [Fact]
    public void EquipSet_WrittenUnderASysSettingNameIsReadBackAndAnUnknownNameIsRefused()
    {
        // MonitorCB's temperature patch: stored, then read again at the next start.
        Assert.True(EquipOperator.UpdateEquipSet(SysSetting.strSetTempPatch, "-12"));

        Assert.Equal("-12", EquipOperator.GetEquipSet(SysSetting.strSetTempPatch));
        // This value is read without an earlier write, so the expected C is what the database
        // holds from the start.
        Assert.Equal("C", EquipOperator.GetEquipSet(SysSetting.strSetTempUnit));
        // An update to a name with no existing row returns false instead of adding the row.
        Assert.False(EquipOperator.UpdateEquipSet("SetNoSuchThing", "1"));
    }

    [Fact]
    public void ZoneGroup_HoldsTheZonesTickedIntoIt()
    {
        // CBSetGroup_Checked / _Unchecked, then GetGroupEquipID for the group's zones.
        EquipOperator.UpdateEquipGroup("3", "2");
        EquipOperator.UpdateEquipGroup("1", "2");
        EquipOperator.UpdateEquipGroup("2", "2");
        // Unticking zone 2 stores an empty group, which takes it out of group 2 again.
        EquipOperator.UpdateEquipGroup("2", "");
        Assert.True(EquipOperator.UpdateEquipGroupNum("2"));

        DataTable group = EquipOperator.GetGroupEquip("2").Tables[0];
        // Zone 3 was ticked before zone 1 but comes back second, so the rows are expected in zone
        // order.
        Assert.Equal(new[] { "1", "3" }, group.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        Assert.Equal("2", EquipOperator.GetEquipGroupNum());
    }

    [Fact]
    public void ComSet_PortAndBackgroundPictureAreKeptSideBySide()
    {
        // BackgroundSet saves the port (always at 115200) and the picture that MainWindowPreview shows.
        string msg;
        Assert.True(EquipOperator.UpdateComSet("COM3", "115200", out msg));
        Assert.True(EquipOperator.UpdateSysBackPic(@"C:\pictures\back.png"));

        string port, picture;
        int baud;
        EquipOperator.GetComPort(out port, out baud);
        EquipOperator.GetSysBackPic(out picture);
        Assert.Equal("COM3", port);
        // The baud is stored as the text "115200" and comes back as the int 115200.
        Assert.Equal(115200, baud);
        Assert.Equal(@"C:\pictures\back.png", picture);
    }

    [Fact]
    public void Mould_SavedAsSaveModelDoesIsFoundBySlot()
    {
        // MonitorCB.SaveModel: the name first, then delete and insert in one transaction.
        Assert.True(EquipOperator.UpdateModelType("5", "Mould O'Neil"));
        ArrayList save = new ArrayList
        {
            "delete from tb_ModelTypeE where ModelID='5';",
            "insert into tb_ModelTypeE(equipID,equipTempSet,equipStateOnOFF,modelID) values ('2','230','ON','5');",
            "insert into tb_ModelTypeE(equipID,equipTempSet,equipStateOnOFF,modelID) values ('1','200','ON','5');",
        };
        Assert.True(EquipOperator.ExcuteTransatcionQuery(save));
        // Running the batch a second time must still leave two rows, because its leading delete
        // clears slot 5 first.
        Assert.True(EquipOperator.ExcuteTransatcionQuery(save));

        Assert.True(EquipOperator.ExistsModelTypeEquip("5"));
        Assert.False(EquipOperator.ExistsModelTypeEquip("6"));
        // The apostrophe in the name checks that UpdateModelType stores quoted text unchanged.
        Assert.Equal("Mould O'Neil", EquipOperator.GetModelType("5").Tables[0].Rows[0]["ModelTypeName"]);
        DataTable zones = EquipOperator.GetModelTypeE("5").Tables[0];
        // Zone 2's 230 was inserted first but comes second, because the rows are expected ordered
        // by zone.
        Assert.Equal(new[] { "200", "230" }, zones.Rows.Cast<DataRow>().Select(r => r["equipTempSet"].ToString()));
    }

    [Fact]
    public void ExcuteTransatcionQuery_AFailingStatementGivesFalseAndKeepsNothing()
    {
        ArrayList save = new ArrayList
        {
            "insert into tb_ModelTypeE(equipID,equipTempSet,modelID) values ('1','200','7');",
            "insert into tb_NoSuchTable values (1);",
        };

        Assert.False(EquipOperator.ExcuteTransatcionQuery(save));
        // The first insert is valid on its own, so finding no slot 7 shows it was rolled back
        // along with the failing second statement.
        Assert.False(EquipOperator.ExistsModelTypeEquip("7"));
    }
}

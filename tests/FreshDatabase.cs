using System;
using System.IO;
using TCS.Common;
using TCS.DataAccess;

// Each test of the TCS classes gets a database made from the shipped TCS.sql, as the program
// makes it on its first start, and empty send queues.
public abstract class FreshDatabase : IDisposable
{
    private readonly string _db = Path.Combine(Path.GetTempPath(), "tcs-" + Guid.NewGuid().ToString("N") + ".db");

    protected FreshDatabase()
    {
        SysSetting._connectionString = "Data Source=" + _db + ";Version=3;";
        DbHelperSQLite.CreateDatabase();
        SysSetting.strSendBufferList.Clear();
        SysSetting.strSendBufferListAllOrder.Clear();
    }

    public void Dispose()
    {
        SysSetting.strSendBufferList.Clear();
        SysSetting.strSendBufferListAllOrder.Clear();
        File.Delete(_db);
    }
}

/*
 * Runs CDBBase and SysData against the PostgreSQL database named "mainframe", which Db.Reset
 * refills before each test. The reads cover OpenData, GetOnlyFieldValue and ExecuteReader, and the
 * writes cover ExecuteSql with and without parameters and in a connection the caller opened. The
 * numbering methods return the column's maximum plus a step. On failure most methods keep the
 * error and the SQL in InnerSQL.
 */
using System.Data;
using PRITATO.DataAccess;
using Xunit;

namespace PRITATO.KaiFaPingTai.Base.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            // xUnit builds a new instance for each test, so every test starts from Reset's rows
            // even though some tests change them.
            Db.Reset();
        }

        [Fact]
        public void OpenData_ReturnsADataSet_OrFillsTheGivenOne()
        {
            // CDBBase takes the server identifier; SysData, made without one, reads the same
            // tables.
            DataSet ds = new CDBBase("mainframe").OpenData("select MingCheng from DW_JiGouFenLei where JieDianBiaoShi = 2");
            Assert.Equal("财务处", ds.Tables[0].Rows[0]["MingCheng"]);

            DataSet given = new DataSet();
            // The three-argument overload fills the DataSet it is given under the named table and
            // returns that same object; order by BiaoShi puts person 20 second.
            Assert.Same(given, new SysData().OpenData("select RenYuanMingCheng from DW_RenYuanLieBiao order by BiaoShi", given, "RenYuan"));
            Assert.Equal("李四", given.Tables["RenYuan"].Rows[1]["RenYuanMingCheng"]);
            Assert.Equal("张三", new SysData().OpenData("select User_Name from Sys_User").Tables[0].Rows[0][0]);
        }

        [Fact]
        public void OpenData_OnBadSql_GivesNull_WithTheErrorInInnerSQL()
        {
            CDBBase db = new CDBBase("mainframe");
            // Failure gives null rather than an exception; InnerSQL holds the database error, then
            // ":" and the SQL, with the unquoted table name in lower case.
            Assert.Null(db.OpenData("select * from NoSuchTable"));
            Assert.Matches("nosuchtable.*:select \\* from NoSuchTable$", db.InnerSQL);
        }

        [Fact]
        public void GetOnlyFieldValue_ByFieldName_OrTheFirstColumn()
        {
            string value = null;
            Assert.Equal("", new CDBBase("mainframe").GetOnlyFieldValue("select User_Name from Sys_User where BiaoShi = 10", "User_Name", ref value));
            Assert.Equal("张三", value);
            // Without a field name the first column is read, and the count of Reset's six unit
            // rows comes back as the string "6".
            Assert.Equal("", new SysData().GetOnlyFieldValue("select count(*) from DW_JiGouFenLei", ref value));
            Assert.Equal("6", value);
        }

        [Fact]
        public void GetOnlyFieldValue_NoRowsAndErrors()
        {
            string value = "old";
            SysData sys = new SysData();
            Assert.Equal("", sys.GetOnlyFieldValue("select User_Name from Sys_User where BiaoShi = 0", "User_Name", ref value));
            // No row isn't an error: "" is returned and the ref value is reset to "".
            Assert.Equal("", value);
            Assert.NotEqual("", sys.GetOnlyFieldValue("select * from NoSuchTable", "x", ref value));

            CDBBase db = new CDBBase("mainframe");
            value = "old";
            Assert.Equal("", db.GetOnlyFieldValue("select User_Name from Sys_User where BiaoShi = 0", ref value));
            Assert.Equal("", value);
            // The error text is both returned and kept in InnerSQL.
            Assert.Contains("nosuchtable", db.GetOnlyFieldValue("select * from NoSuchTable", ref value));
            Assert.Contains("nosuchtable", db.InnerSQL);
        }

        [Fact]
        public void ExecuteSql_Plain_WithParameters_AndInACallersConnection()
        {
            SysData sys = new SysData();
            // ExecuteSql returns the number of rows affected.
            Assert.Equal(1, sys.ExecuteSql("update Sys_Dept set Dept_Name = '人事处' where BiaoShi = 1"));
            QueryParameterCollection parms = new QueryParameterCollection();
            parms.Add("@id", 30L);
            parms.Add("@name", "王五");
            Assert.Equal(1, sys.ExecuteSql("insert into DW_RenYuanLieBiao values (@id, @name)", parms));

            CDBBase db = new CDBBase("mainframe");
            // Opening DataAccessManage and passing true makes ExecuteSql use that open connection,
            // and the caller must then close it with Clear.
            db.DataAccessManage.Open();
            // The same parameters are reused, so row 30 gets its name with '2' appended.
            Assert.Equal(1, db.ExecuteSql("update DW_RenYuanLieBiao set RenYuanMingCheng = @name || '2' where BiaoShi = @id", parms, true));
            // Removes Reset's persons 10 and 20, leaving only row 30.
            Assert.Equal(2, db.ExecuteSql("delete from DW_RenYuanLieBiao where BiaoShi <> 30", true));
            Assert.Equal("", db.Clear());

            string value = null;
            sys.GetOnlyFieldValue("select string_agg(RenYuanMingCheng, ',') from DW_RenYuanLieBiao", ref value);
            Assert.Equal("王五2", value);
            sys.GetOnlyFieldValue("select Dept_Name from Sys_Dept", ref value);
            Assert.Equal("人事处", value);
        }

        [Fact]
        public void ExecuteSql_OnBadSql_GivesMinusOne_OrThrowsInACallersConnection()
        {
            CDBBase db = new CDBBase("mainframe");
            // With false, an error gives -1, and InnerSQL ends with ":" and the SQL.
            Assert.Equal(-1, db.ExecuteSql("delete from NoSuchTable", false));
            Assert.Contains(":delete from NoSuchTable", db.InnerSQL);
            db.DataAccessManage.Open();
            // With true and the caller's open connection, the error propagates as an exception, so
            // Clear still has to close the connection afterwards.
            Assert.ThrowsAny<System.Exception>(() => db.ExecuteSql("delete from NoSuchTable", true));
            db.Clear();
        }

        [Fact]
        public void NextNumbers_AreTheMaximumPlusAStep_Or1ForAnEmptyTable()
        {
            // The table is dropped and made again so that it starts empty on every run.
            Db.Run("drop table if exists LiuShui; create table LiuShui (HangBiaoShi bigint, CiXu integer)");
            CDBBase db = new CDBBase("mainframe");
            Assert.Equal(1, db.GetMaxCiXu("LiuShui"));
            Assert.Equal(1, db.GetMaxHangBiaoShi("LiuShui"));
            Db.Run("insert into LiuShui values (7, null)");
            // A null CiXu leaves the maximum null, which counts as an empty table and gives 1;
            // HangBiaoShi 7 gives 11, four more.
            Assert.Equal(1, db.GetMaxCiXu("LiuShui"));
            Assert.Equal(11, db.GetMaxHangBiaoShi("LiuShui"));

            // The CiXu values 5, 7 and 9 give 9 + 4 = 13, and a step of 1 gives 10; JieDianBiaoShi
            // 2001 gives 2005, or 2003 with step 2.
            Assert.Equal(13, db.GetMaxCiXu("DW_JiGouFenLei"));
            Assert.Equal(10, db.GetMaxCiXu("DW_JiGouFenLei", 1));
            Assert.Equal(2005, db.GetMaxValue("DW_JiGouFenLei", "JieDianBiaoShi"));
            Assert.Equal(2003, db.GetMaxValue("DW_JiGouFenLei", "JieDianBiaoShi", 2));
            // A missing table gives 1 rather than an error.
            Assert.Equal(1, db.GetMaxValue("NoSuchTable", "x"));
        }

        [Fact]
        public void ExecuteReader_ReadsRows_UntilClear()
        {
            CDBBase db = new CDBBase("mainframe");
            // The reader keeps its connection open after the call; Clear closes the connection and
            // the reader with it.
            IDataReader reader = db.ExecuteReader("select User_Name from Sys_User");
            Assert.True(reader.Read());
            Assert.Equal("张三", reader["User_Name"]);
            Assert.Equal("", db.Clear());
            Assert.True(reader.IsClosed);
        }
    }
}

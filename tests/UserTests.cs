/*
 * Loads CUser from node numbers over Reset's rows and checks the user and department fields, the
 * unit rows joined by GetUsers and HasOthers. Person 10 sits at nodes 1001 and 1002, and person 20
 * only at 2001.
 */
using System;
using System.Data;
using Xunit;

namespace PRITATO.KaiFaPingTai.Base.Tests
{
    public class UserTests
    {
        public UserTests()
        {
            Db.Reset();
        }

        [Fact]
        public void GetUserInfo_LoadsTheUserAndDepartment_OrSaysTheUserIsUnknown()
        {
            CUser user = new CUser(1001);
            Assert.Equal("", user.GetUserInfo());
            // Node 1001 leads to person 10, whose department D01 is row 1 of Sys_Dept.
            Assert.Equal(10, user.BiaoShi);
            Assert.Equal("张三", user.MingCheng);
            Assert.Equal(1, user.DanWeiBiaoShi);
            Assert.Equal("办公室", user.DanWeiMingCheng);
            Assert.Equal(2, user.GetUsers().Tables[0].Rows.Count);

            // An unknown node gives the fixed message, not an exception.
            Assert.Equal("不是有效用户!", new CUser(9999).GetUserInfo());
        }

        [Fact]
        public void GetUsers_JoinsUnitNames_PassingOverMissingLevels()
        {
            // Node 1002 also belongs to person 10, so it lists the same two rows as 1001.
            DataTable units = new CUser(1002).GetUsers().Tables[0];
            Assert.Equal(2, units.Rows.Count);
            DataRow first = units.Select("JieDianBiaoShi = 1001")[0];
            Assert.Equal("张三", first["RenYuanMingCheng"]);
            // DanWei joins the names of the units at YiJiDanWeiJieDianBiaoShi (1) and
            // SanJiDanWeiJieDianBiaoShi (2), and ZuMingCheng is the name of unit 3.
            Assert.Equal("总部财务处", first["DanWei"]);
            Assert.Equal("一组", first["ZuMingCheng"]);
            Assert.Equal(100L, first["YiJiDanWeiBiaoShi"]);
            Assert.Equal(5, first["CiXu"]);
            DataRow second = units.Select("JieDianBiaoShi = 1002")[0];
            // SanJiDanWeiJieDianBiaoShi is null here, so only unit 2's name is used.
            Assert.Equal("财务处", second["DanWei"]);
            Assert.Equal(DBNull.Value, second["ZuMingCheng"]);
            // A null YiJiDanWeiBiaoShi comes back as 999999999.
            Assert.Equal(999999999L, second["YiJiDanWeiBiaoShi"]);
        }

        [Fact]
        public void HasOthers_TrueForAPersonAtMoreThanOneNode()
        {
            bool hasOthers;
            Assert.Equal("", new CUser(1001).HasOthers(out hasOthers));
            Assert.True(hasOthers);
            Assert.Equal("", new CUser(2001).HasOthers(out hasOthers));
            Assert.False(hasOthers);
            // A node of -1 is refused with a message, and the out flag is still set to false.
            Assert.Equal("没有为标识或节点标识赋值！", new CUser(-1).HasOthers(out hasOthers));
            Assert.False(hasOthers);
        }
    }
}

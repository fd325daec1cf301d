/*
 * Checks the static helpers against the paths set in the test configuration, which are all under
 * Root. CAppConfig is tested for its settings and their defaults, CErrInfo for its two log files,
 * CFileAccess for file, folder and Base64 work, and CDBBase for its value checks and date
 * formatting. Most helpers return "" on success and a message on failure, so the tests mostly
 * assert on those strings.
 */
using System;
using System.IO;
using Xunit;

namespace PRITATO.KaiFaPingTai.Base.Tests
{
    public class BaseTests
    {
        const string Root = "/tmp/kaifapingtai-tests";

        [Fact]
        public void Settings_ReadTheKeys_AndTheirDefaultsWhenAbsent()
        {
            Assert.Equal(Root + "/doc", CAppConfig.GetDocRootPath());
            Assert.True(CAppConfig.IsWriteDebugLog());
            // The configured log folder comes back with a backslash appended.
            Assert.Equal(Root + "/log\\", CAppConfig.DebugLogPath());

            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            // A configuration file that doesn't exist leaves every key absent, so the second
            // domain sees only the defaults.
            setup.ConfigurationFile = "none.config";
            AppDomain domain = AppDomain.CreateDomain("NoSettings", null, setup);
            try
            {
                // A static method run in another domain can't hand back a return value, so
                // ReadSettings stores its result with SetData and this domain reads it with
                // GetData.
                domain.DoCallBack(ReadSettings);
                // The absent keys give an empty doc root, False for debug logging, and a default
                // log path with no trailing backslash.
                Assert.Equal("|False|C:\\KaiFaPingTai", domain.GetData("settings"));
            }
            finally
            {
                // The domain is unloaded even when an assert fails, so it doesn't outlive the
                // test.
                AppDomain.Unload(domain);
            }
        }

        static void ReadSettings()
        {
            AppDomain.CurrentDomain.SetData("settings", CAppConfig.GetDocRootPath() + "|" + CAppConfig.IsWriteDebugLog() + "|" + CAppConfig.DebugLogPath());
        }

        [Fact]
        public void ErrorLog_AddsTimedEntries_AndDebugTextAtTheEnd()
        {
            // WriteLog appends, so the old folder is deleted to make the file hold exactly this
            // test's two entries.
            if (Directory.Exists(Root + "/log")) Directory.Delete(Root + "/log", true);
            CErrInfo err = new CErrInfo();
            err.ErrSource = "CDBBase";
            err.ErrMessage = "连接失败";
            err.WriteLog();
            err.WriteLog();
            // Each entry has a timestamp, four spaces, the source, a message line and a blank
            // line, all ending in CRLF; the {2} shows that the second call appended.
            Assert.Matches(@"^(时间：\d{4}-\d\d-\d\d \d\d:\d\d:\d\d    错误源：CDBBase\r\n信息：连接失败\r\n\r\n){2}$",
                File.ReadAllText(Root + "/log/PRITATO_KaiFaPingTai.log"));

            CErrInfo.WriteDebugInfo("first message");
            CErrInfo.WriteDebugInfo("next");
            // WriteDebugInfo writes to a different file and adds no separator or newline between
            // calls.
            Assert.Equal("first messagenext", File.ReadAllText(Root + "/log/KaiFaPingTai.log"));
        }

        [Fact]
        public void Files_AreWrittenAndRead_AsTextBytesAndUtf8()
        {
            string dir = Directory.CreateDirectory(Root + "/files").FullName;
            string read;
            byte[] bytes;
            Assert.Equal("", CFileAccess.WriteFileByString(dir + "/a.txt", "文本"));
            Assert.Equal("", CFileAccess.ReadFileToString(dir + "/a.txt", out read));
            Assert.Equal("文本", read);
            Assert.Equal("", CFileAccess.WriteFileByByte(dir + "/b.bin", new byte[] { 1, 2, 3 }));
            Assert.Equal("", CFileAccess.ReaFileToByte(dir + "/b.bin", out bytes));
            Assert.Equal(new byte[] { 1, 2, 3 }, bytes);

            // WriteFile_UTF8 replaces the file, since reading it back gives "xyz" alone.
            Assert.Equal("", CFileAccess.WriteFile_UTF8(dir + "/a.txt", "xyz"));
            CFileAccess.ReadFileToString(dir + "/a.txt", out read);
            Assert.Equal("xyz", read);
        }

        [Fact]
        public void Files_EmptyNamesAndMissingFiles()
        {
            string read;
            byte[] bytes;
            // An empty name gets a message from WriteFile_UTF8, but WriteFileByString returns ""
            // for it.
            Assert.Equal("请指定路径和文件名", CFileAccess.WriteFile_UTF8("", "x"));
            Assert.Equal("", CFileAccess.WriteFileByString("", "x"));
            Assert.NotEqual("", CFileAccess.ReadFileToString(Root + "/missing.txt", out read));
            // A missing file gives a message, and the out value is set to "" or an empty array,
            // never null.
            Assert.Equal("", read);
            Assert.NotEqual("", CFileAccess.ReaFileToByte(Root + "/missing.bin", out bytes));
            Assert.Empty(bytes);
        }

        [Fact]
        public void Folders_AreMadeUnderTheDocRoot_ByServerBusinessTypeAndMonth()
        {
            string path;
            // The year and month are joined without padding, so September 2008 gives "20089".
            string month = "" + DateTime.Now.Year + DateTime.Now.Month;
            Assert.Equal("", CFileAccess.CheckAndCreateFolder("1", "ZiJinYL", "ATTACHFILE", out path));
            // The doc root's slashes come back as backslashes, followed by the server, business
            // type, kind and month.
            Assert.Equal(@"\tmp\kaifapingtai-tests\doc\1\ZiJinYL\ATTACHFILE\" + month, path);
            Assert.True(Directory.Exists(Root + "/doc/1/ZiJinYL/ATTACHFILE/" + month));

            // Any empty part stops the call with a message and an empty path.
            Assert.Equal("参数不全，不能创建路径", CFileAccess.CheckAndCreateFolder("1", "", "ATTACHFILE", out path));
            Assert.Equal("", path);
            // Joining "D:/Docs/" and "\1\A\" gives backslashes only, one separator at the join and
            // no trailing one.
            Assert.Equal(@"D:\Docs\1\A", CFileAccess.CombinePath("D:/Docs/", @"\1\A\"));
        }

        [Fact]
        public void Base64_TextToBase64AndBack()
        {
            Assert.Equal("YWJj", CFileAccess.GetContent("abc"));
            Assert.Equal("中文 text", CFileAccess.GetText(CFileAccess.GetContent("中文 text")));
            // Input that isn't Base64 gives "" instead of an exception, and GetContent treats null
            // the same way.
            Assert.Equal("", CFileAccess.GetText("not base64!"));
            Assert.Equal("", CFileAccess.GetContent(null));
        }

        [Fact]
        public void ValueChecks()
        {
            Assert.True(CDBBase.isNull(null));
            Assert.True(CDBBase.isNull(""));
            // Only null and "" count as null; a space doesn't.
            Assert.False(CDBBase.isNull(" "));
            Assert.True(CDBBase.isDate("2008-09-01"));
            Assert.False(CDBBase.isDate("2008-13-01"));
            Assert.True(CDBBase.isInt("2147483647"));
            // 2147483647 is the largest Int32, so one more fails isInt but passes isLong.
            Assert.False(CDBBase.isInt("2147483648"));
            Assert.True(CDBBase.isLong("2147483648"));
            Assert.False(CDBBase.isLong("1.5"));
            Assert.True(CDBBase.isSng("1.5"));
            Assert.False(CDBBase.isSng("abc"));
            Assert.Equal("2008-09-01 13:05:00", CDBBase.dtToString(new DateTime(2008, 9, 1, 13, 5, 0)));
            Assert.Equal("200809", CDBBase.dtToString("2008-09-01", "yyyyMM"));
            // The string overloads parse before formatting; text that won't parse gives "".
            Assert.Equal("", CDBBase.dtToString("x"));
        }
    }
}

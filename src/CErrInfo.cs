/*
 * Holds an error's code, source, message and attached object, and appends diagnostic text to log
 * files in the folder given by CAppConfig.DebugLogPath. The static WriteDebugInfo appends
 * caller-supplied text unchanged to KaiFaPingTai.log. WriteLog appends a timestamped entry built
 * from ErrSource and ErrMessage to PRITATO_KaiFaPingTai.log. Both create the folder and the file
 * first when they are missing.
 */
using System;
using System.Text;
using System.IO;

namespace PRITATO.KaiFaPingTai.Base
{
    // 错误信息封装
    public class CErrInfo
    {
        String _ErrCode = "";
        String _ErrSource = "";
        String _ErrMessage = "";
        object _ErrObj = null;

        public CErrInfo()
        {
        }

        public String ErrMessage
        {
            get { return _ErrMessage; }
            set { _ErrMessage = value; }
        }
        public String ErrSource
        {
            get { return _ErrSource; }
            set { _ErrSource = value; }
        }
        public String ErrCode
        {
            get { return _ErrCode; }
            set { _ErrCode = value; }
        }
        public object ErrObj
        {
            get { return _ErrObj; }
            set { _ErrObj = value; }
        }

        /// <summary> 输出调试信息 </summary>
        /// <param name="asDebugInfo">输出的信息</param>
        public static void WriteDebugInfo(String asDebugInfo)
        {
            // 所有运行过程中，发现的错误记录到 log 中
            String Path = CAppConfig.DebugLogPath();
            // Trimming the trailing backslash lets the file name be joined with a single
            // separator, e.g. "D:\Logs\" becomes "D:\Logs" and then "D:\Logs\KaiFaPingTai.log".
            String sPath = Path.TrimEnd('\\');

            if (!System.IO.Directory.Exists(sPath)) System.IO.Directory.CreateDirectory(sPath);

            String srcFilePath = sPath + "\\KaiFaPingTai.log";
            if (!File.Exists(srcFilePath))
            {
                //创建文件
                using (FileStream fs = File.Create(srcFilePath))
                { }
            }

            // Append mode adds each call's text after the existing content, as WriteLog does.
            using (FileStream fs = File.Open(srcFilePath, FileMode.Append))
            {
                // The text is written as given with no line break added, so callers must add their
                // own separators; GetBytes emits no byte-order mark.
                Byte[] bytes = new UTF8Encoding(true).GetBytes(asDebugInfo);
                fs.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary> 写调试信息 </summary>
        public void WriteLog()
        {
            string Path = CAppConfig.DebugLogPath();
            string sPath = Path.TrimEnd('\\');

            if (!System.IO.Directory.Exists(sPath)) System.IO.Directory.CreateDirectory(sPath);

            string srcFilePath = sPath + "\\PRITATO_KaiFaPingTai.log";
            if (!File.Exists(srcFilePath))
            {
                //创建文件
                using (FileStream fs = File.Create(srcFilePath))
                { }
            }

            String strLog = "";
            using (FileStream fs = File.Open(srcFilePath, FileMode.Append))
            {
                // Each entry is a time-and-source line, then a message line, then a blank line
                // that separates it from the next entry.
                strLog += "时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "    错误源：" + _ErrSource + "\r\n";
                strLog += "信息：" + _ErrMessage + "\r\n\r\n";

                Byte[] bytes = new UTF8Encoding(true).GetBytes(strLog);
                fs.Write(bytes, 0, bytes.Length);
            }
        }
    }
}

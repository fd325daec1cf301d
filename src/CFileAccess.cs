/*
 * Static helpers that read and write whole files, build a dated storage folder, and convert text
 * to and from Base64 over UTF-8. The file helpers return the exception message on failure and an
 * empty string on success. Read results come back through out parameters, which are set to empty
 * on failure. A null or empty file name in the read and write helpers returns the same empty
 * string as success without touching the disk. CheckAndCreateFolder assigns
 * CAppConfig.FuWuQiBiaoShi, asks CAppConfig for the document root and joins the parts through
 * CombinePath.
 */
using System;
using System.Text;
using System.IO;

namespace PRITATO.KaiFaPingTai.Base
{
    public class CFileAccess
    {
        public static String WriteFileByString(String as_FileName, String as_FileData)
        {
            String msg = "";
            try
            {
                if (string.IsNullOrEmpty(as_FileName))
                {
                    msg = "";
                    return msg;
                }
                // WriteAllText replaces any existing file with the given text.
                File.WriteAllText(as_FileName, as_FileData);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return msg;
            }
            return msg;
        }

        public static String WriteFileByByte(String as_FileName, byte[] abytes_FileData)
        {
            String msg = "";
            try
            {
                if (string.IsNullOrEmpty(as_FileName))
                {
                    msg = "";
                    return msg;
                }
                // A null byte array makes WriteAllBytes throw, and that message is returned
                // through the catch.
                File.WriteAllBytes(as_FileName, abytes_FileData);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return msg;
            }
            return msg;
        }

        /// <summary>
        /// 写入UTF8格式文件
        /// </summary>
        /// <param name="as_filename">文件路径，比如C:\123.txt</param>
        /// <param name="as_FileData">写入的内容</param>
        /// <returns></returns>
        public static String WriteFile_UTF8(String as_filename, String as_FileData)
        {
            String r_Msg = "";
            FileStream fs = null;

            try
            {
                // Only the empty string is rejected here; a null name makes the FileStream
                // constructor throw, so its message is returned instead.
                if (as_filename == "")
                {
                    r_Msg = "请指定路径和文件名";
                    return r_Msg;
                }

                // Create replaces an existing file, so it holds just what is written.
                fs = new FileStream(as_filename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                BinaryWriter writer = new BinaryWriter(fs, System.Text.Encoding.UTF8);

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(as_FileData);
                // Writing the bytes straight to the base stream skips the length prefix that
                // BinaryWriter.Write(String) would add, so the file holds only the UTF-8 text with
                // no byte-order mark.
                writer.BaseStream.Write(bytes, 0, bytes.Length);
                writer.Close();
                writer = null;
                fs.Close();
                fs = null;

                r_Msg = "";
            }
            catch (Exception er)
            {
                // Closing the stream on failure keeps the file from staying open after an
                // exception.
                if (fs != null) fs.Close();
                r_Msg = er.Message;
            }
            return r_Msg;
        }

        public static String ReaFileToByte(String as_FileName, out byte[] abytes_FileData)
        {
            String msg = "";
            try
            {
                if (string.IsNullOrEmpty(as_FileName))
                {
                    abytes_FileData = new byte[0];
                    msg = "";
                    return msg;
                }

                abytes_FileData = File.ReadAllBytes(as_FileName);
            }
            catch (Exception ex)
            {
                abytes_FileData = new byte[0];
                msg = ex.Message;
                return msg;
            }
            return msg;
        }

        public static String ReadFileToString(String as_FileName, out String as_FileData)
        {
            String msg = "";
            try
            {
                if (string.IsNullOrEmpty(as_FileName))
                {
                    as_FileData = string.Empty;
                    msg = "";
                    return msg;
                }

                // ReadAllText uses a byte-order mark if one is present and otherwise reads the
                // file as UTF-8.
                as_FileData = File.ReadAllText(as_FileName);
            }
            catch (Exception ex)
            {
                as_FileData = string.Empty;
                msg = ex.Message;
                return msg;
            }
            return msg;
        }


        /// <summary>
        ///  根据服务器标识和业务标识生成文件存放物理路径
        /// </summary>
        /// <param name="asFuWuQiBiaoShi">服务器标识</param>
        /// <param name="asBusyCode">业务标识</param>
        /// <param name="asFolderType">文件夹类型 ATTACHFILE/FORMFILE</param>
        /// <param name="sResult">组合后的完整路径，含根目录</param>
        /// <returns></returns>
        public static String CheckAndCreateFolder(String asFuWuQiBiaoShi, String asBusyCode, String asFolderType, out String sResult)
        {
            String msg = "参数不全，不能创建路径";
            sResult = "";
            // Any empty argument returns the preset message with sResult left empty.
            if (asFuWuQiBiaoShi == "" || asBusyCode == "" || asFolderType == "")
                return msg;
            try
            {

                // The assignment changes CAppConfig.FuWuQiBiaoShi for every later reader of it,
                // not only for this call.
                CAppConfig.FuWuQiBiaoShi = asFuWuQiBiaoShi;
                String DocStoragePath = CAppConfig.GetDocRootPath();
                //文件夹结构 服务器标识+业务标识+文件夹类型+年月, 如：1\ZiJinYL\ATTACHFILE\20089\*.*
                sResult = CombinePath(DocStoragePath, @"\" + asFuWuQiBiaoShi + @"\" + asBusyCode + @"\" + asFolderType + @"\" + DateTime.Now.Year + DateTime.Now.Month + @"\");

                if (!Directory.Exists(sResult))
                {
                    Directory.CreateDirectory(sResult);
                }
                msg = "";
            }
            catch (Exception er)
            {
                // The attempted path is appended to the message before sResult is cleared, so the
                // error still names the folder.
                msg = er.Message + ":" + sResult;
                sResult = "";
            }

            return msg;
        }

        /// <summary> 文件内容转Base64字符串</summary>
        /// <param name="asText"></param>
        /// <returns></returns>
        public static String GetContent(String asText)
        {
            String strReturn = "";
            try
            {
                UTF8Encoding encoding = new UTF8Encoding();
                // A null asText throws here and the catch returns an empty string, the same result
                // as an empty input.
                Byte[] bytes = encoding.GetBytes(asText);
                strReturn = Convert.ToBase64String(bytes);
            }
            catch
            {
                strReturn = "";
            }
            return strReturn;
        }
        /// <summary> Base64转文件内容 </summary>
        /// <param name="asContent"></param>
        /// <returns></returns>
        public static String GetText(String asContent)
        {
            String sReturn = "";
            try
            {
                // Input that is not valid Base64 throws FormatException, which the catch turns
                // into an empty string.
                Byte[] bytes = Convert.FromBase64String(asContent);
                UTF8Encoding encoding = new UTF8Encoding();
                sReturn = encoding.GetString(bytes);
            }
            catch
            {
                sReturn = "";
            }
            return sReturn;
        }

        /// <summary>
        /// 单向组装目录
        /// </summary>
        /// <param name="path1">1级目录</param>
        /// <param name="path2">2级目录</param>
        /// <returns></returns>
        public static String CombinePath(String path1, String path2)
        {
            // Forward slashes are converted only in path1. For "D:/Docs/" and "\1\A\" the result
            // is "D:\Docs" + "\" + "1\A", giving "D:\Docs\1\A". A null argument throws, and
            // nothing here catches it.
            String path = path1.Replace(@"/", @"\").TrimEnd(@"\".ToCharArray()) + @"\" + path2.Trim(@"\".ToCharArray());
            return path;
        }
    }
}

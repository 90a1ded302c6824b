/*
 * Uploads streams to an FTP server under upload/{folder}. Each request is built from the FtpHost,
 * FtpPort, FtpUser and FtpPassword appSettings, in passive binary mode. UploadFile first tries to
 * create the subfolder, then hands the upload to a new client for the combined folder.
 * UploadDocument reports the outcome as true or false instead of throwing on FTP errors.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;

namespace BELTETRA.Core
{
    /// <summary>
    /// 上传文件到 FTP 服务器的 upload/{folder} 目录（地址、端口、账号见 Web.config）
    /// </summary>
    public class FtpClient
    {
        private readonly string _folder;

        public FtpClient(string folder)
        {
            _folder = folder;
        }

        private static string Setting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        private FtpWebRequest Request(string path, string method)
        {
            // The settings are read on every request; a missing host or port still formats into
            // the URI, as empty text.
            var request = (FtpWebRequest)WebRequest.Create(new Uri(string.Format("ftp://{0}:{1}/{2}", Setting("FtpHost"), Setting("FtpPort"), path)));
            request.Method = method;
            request.Credentials = new NetworkCredential(Setting("FtpUser"), Setting("FtpPassword"));
            request.UsePassive = true;
            request.UseBinary = true;
            return request;
        }

        public bool UploadDocument(Stream stream, string fileName)
        {
            try
            {
                // Only the file name is escaped; the folder text is used as it is.
                var request = Request("upload/" + _folder + "/" + Uri.EscapeDataString(fileName), WebRequestMethods.Ftp.UploadFile);
                using (var ftpStream = request.GetRequestStream())
                    stream.CopyTo(ftpStream);
                using (var response = (FtpWebResponse)request.GetResponse())
                    return response.StatusCode == FtpStatusCode.ClosingData || response.StatusCode == FtpStatusCode.FileActionOK;
            }
            catch (WebException)
            {
                // Only WebException is caught; other errors, such as failures reading the source
                // stream, propagate to the caller.
                return false;
            }
        }

        /// <summary>
        /// 上传到 upload/{folder}{path}/ 下，目录不存在时先建立
        /// </summary>
        public bool UploadFile(Stream stream, string path, string fileName)
        {
            try
            {
                // MakeDirectory fails when the folder already exists, so that WebException is
                // ignored and the upload decides the result. path is appended straight after the
                // folder name, so it should start with "/".
                using (Request("upload/" + _folder + path, WebRequestMethods.Ftp.MakeDirectory).GetResponse()) { }
            }
            catch (WebException)
            {
            }
            return new FtpClient(_folder + path).UploadDocument(stream, fileName);
        }
    }
}

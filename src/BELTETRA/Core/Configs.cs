/*
 * Reads the vacationPictureUrl appSetting on every access; the value is null when the key is
 * missing.
 */
using System.Configuration;

namespace BELTETRA.Core
{
    /// <summary>
    /// 站点设置（Web.config appSettings）
    /// </summary>
    public static class Configs
    {
        /// <summary>
        /// 上传文件（/upload/...）所在站点的地址
        /// </summary>
        public static string vacationPictureUrl
        {
            get { return ConfigurationManager.AppSettings["vacationPictureUrl"]; }
        }
    }
}

/*
 * Describes one file attached to an order, linked by OrdersCode, with its name, served URL,
 * uploader name and upload time.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单附件（FileUrl 为本机 FTP 目录经 nginx 提供的地址）
    /// </summary>
    public class VtOrdersFileModel
    {
        public long FileId { get; set; }
        public string OrdersCode { get; set; }
        public string FileName { get; set; }
        public string FileUrl { get; set; }
        public string CreateByName { get; set; }
        public DateTime CreateDate { get; set; }
    }
}

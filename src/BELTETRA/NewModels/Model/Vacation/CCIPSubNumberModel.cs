/*
 * Maps an IP address to an extension number. ModifiedDate is nullable, while ModifiedBy is a
 * non-nullable Guid.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 呼叫中心 IP 分机号
    /// </summary>
    public class CCIPSubNumberModel
    {
        public int IPSubNumber_Id { get; set; }
        public string IPAddress { get; set; }
        public string SubNumber { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}

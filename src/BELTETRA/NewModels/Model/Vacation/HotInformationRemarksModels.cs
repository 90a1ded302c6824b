/*
 * A remark kept on a product, tied by InformationCode, recording a failed review or a move
 * offline. An unset RemarksType is 0, which is neither case.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品备注：审核不通过、下线
    /// </summary>
    public class HotInformationRemarksModels
    {
        public int RemarksId { get; set; }
        public string InformationCode { get; set; }
        /// <summary>1 审核不通过，2 下线</summary>
        public int RemarksType { get; set; }
        public string Remarks { get; set; }
        public DateTime CreateDate { get; set; }
    }
}

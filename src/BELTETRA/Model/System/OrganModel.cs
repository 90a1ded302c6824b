using System;

namespace BELTETRA.Model.System
{
    /// <summary>
    /// 机构：OrganNum 每级三位，右补 0 到 12 位
    /// </summary>
    public class OrganModel
    {
        public Guid OrganId { get; set; }
        public Guid ParentId { get; set; }
        public string OrganNum { get; set; }
        public string OrganName { get; set; }
        /// <summary>联系人（登录 Id）</summary>
        public Guid LinkMan { get; set; }
        /// <summary>添加人（登录 Id）</summary>
        public Guid CreatedBy { get; set; }
    }
}

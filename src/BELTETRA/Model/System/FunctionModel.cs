using System;

namespace BELTETRA.Model.System
{
    /// <summary>
    /// 功能（菜单项）
    /// </summary>
    public class FunctionModel
    {
        public Guid FunctionId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public int SortNo { get; set; }
    }
}

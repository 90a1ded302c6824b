/*
 * A function a user may be granted. Url is what it opens and SortNo gives its order among
 * functions.
 */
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
        /// <summary>false：只作权限判断，不出现在菜单</summary>
        public bool IsMenu { get; set; }
    }
}

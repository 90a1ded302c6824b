/*
 * One key and value entry of a data dictionary, as XMLTools builds it.
 */
namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 数据字典项
    /// </summary>
    public class SysDictionary
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}

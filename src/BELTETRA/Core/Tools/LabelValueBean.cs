/*
 * Pairs a display label with a value. The two-argument constructor sets both, while MemberName and
 * LevelName hold whole dictionary entries rather than plain text.
 */
namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 显示文字与值；弹屏小助手另带客户名称与级别
    /// </summary>
    public class LabelValueBean
    {
        public LabelValueBean()
        {
        }

        public LabelValueBean(string label, string value)
        {
            Label = label;
            Value = value;
        }

        public string Label { get; set; }
        public string Value { get; set; }
        public SysDictionary MemberName { get; set; }
        public SysDictionary LevelName { get; set; }
    }
}

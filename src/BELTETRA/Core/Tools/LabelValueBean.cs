namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 显示文字与值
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
    }
}

/*
 * Loads one XML file in the constructor and answers lookups from it: items by group name, one item
 * by key, the first element's attribute, and pinyin conversion. Every call queries the loaded
 * XDocument again. Nothing is cached between calls, and changes to the file after construction are
 * not seen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 读取 XML 数据字典：&lt;Group Name="..."&gt;&lt;Item Key="..." Value="..."/&gt;&lt;/Group&gt;
    /// </summary>
    public class XMLTools
    {
        private readonly XDocument _document;

        public XMLTools(string path)
        {
            _document = XDocument.Load(path);
        }

        private IEnumerable<XElement> Items(string group)
        {
            // Every Group with this Name, at any depth, contributes its Item children in document
            // order. An unknown group gives an empty sequence, and a missing attribute reads as
            // null.
            return _document.Descendants("Group")
                .Where(g => (string)g.Attribute("Name") == group)
                .Elements("Item");
        }

        public IList<SysDictionary> GetDictionaryList(string group)
        {
            return Items(group)
                .Select(i => new SysDictionary { Key = (string)i.Attribute("Key"), Value = (string)i.Attribute("Value") })
                .ToList();
        }

        public SysDictionary GetDictionary(string group, string key)
        {
            // Builds the whole group list first, then returns the first item whose Key matches, or
            // null when none does.
            return GetDictionaryList(group).FirstOrDefault(d => d.Key == key);
        }

        /// <summary>
        /// 第一个名为 element 的元素的 attribute 属性值，没有时为 null
        /// </summary>
        public string GetAttributeValue(string element, string attribute)
        {
            var node = _document.Descendants(element).FirstOrDefault();
            return node == null ? null : (string)node.Attribute(attribute);
        }

        /// <summary>
        /// 按拼音表（&lt;PinYin&gt;&lt;Item Key="拼音" Value="汉字..."/&gt;&lt;/PinYin&gt;）把汉字转为不带声调的小写拼音，其余字符照录
        /// </summary>
        public string ConvertPinYin(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            var table = new Dictionary<char, string>();
            // The table is rebuilt on every call from the root element's direct Item children.
            // When a character appears in several Items, the first Item's Key wins. Every such
            // Item needs a Value attribute.
            foreach (var item in _document.Root.Elements("Item"))
                foreach (var c in (string)item.Attribute("Value"))
                    if (!table.ContainsKey(c)) table[c] = (string)item.Attribute("Key");
            var result = new StringBuilder();
            foreach (var c in text)
            {
                string pinyin;
                result.Append(table.TryGetValue(c, out pinyin) ? pinyin : c.ToString());
            }
            return result.ToString();
        }

        /// <summary>
        /// 拼音，去掉空白
        /// </summary>
        public string ConvertPinYinTrim(string text)
        {
            return new string(ConvertPinYin(text).Where(c => !char.IsWhiteSpace(c)).ToArray());
        }
    }
}

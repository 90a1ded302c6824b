using System.Collections.Generic;
using System.Linq;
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
            return GetDictionaryList(group).FirstOrDefault(d => d.Key == key);
        }
    }
}

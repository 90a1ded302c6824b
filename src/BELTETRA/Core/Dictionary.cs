/*
 * Reads groups of key/value entries from ~/XMLDocument/Dictionary.xml through XMLTools, loading
 * the file again on every call. Returns them as SelectListItem lists, as raw entries or as a
 * single entry. HostingEnvironment.MapPath requires the code to run inside a hosted web app.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Hosting;
using System.Web.Mvc;
using BELTETRA.Core.Tools;

namespace BELTETRA.Core
{
    /// <summary>
    /// 数据字典 ~/XMLDocument/Dictionary.xml 中一组的下拉项（Text 为显示文字，Value 为键）
    /// </summary>
    public static class Dictionary
    {
        public static List<SelectListItem> FindDictionary(string group)
        {
            // An entry's Value becomes the item Text and its Key becomes the item Value.
            return new XMLTools(HostingEnvironment.MapPath("~/XMLDocument/Dictionary.xml"))
                .GetDictionaryList(group)
                .Select(d => new SelectListItem { Text = d.Value, Value = d.Key })
                .ToList();
        }

        /// <summary>
        /// 一组的全部项（Key、Value）
        /// </summary>
        public static IList<SysDictionary> DictionaryBind(string group)
        {
            return new XMLTools(HostingEnvironment.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList(group);
        }

        /// <summary>
        /// 一组中某键的项；没有时 Value 为空串
        /// </summary>
        public static SysDictionary GetNode(string group, string key)
        {
            // A missing key gives an entry with that key and an empty Value, so callers never
            // receive null.
            return new XMLTools(HostingEnvironment.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionary(group, key) ?? new SysDictionary { Key = key, Value = string.Empty };
        }
    }
}

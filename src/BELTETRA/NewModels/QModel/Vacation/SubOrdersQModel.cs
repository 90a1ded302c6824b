/*
 * One class serves both the subjoined-product maintenance pages and the per-order
 * subjoined-product statistics, acting as both filter and result row. Its lists hold
 * SubOrdersQModel itself. Every row built through the constructor therefore carries its own
 * PagedSetting and empty lists.
 */
using System;
using System.Collections.Generic;
using BELTETRA.Core;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 附加产品：维护与查询条件、列表，以及订单附加产品统计行
    /// </summary>
    public class SubOrdersQModel
    {
        public SubOrdersQModel()
        {
            PagedSetting = new PagedSetting();
            SubOrdersList = new List<SubOrdersQModel>();
            PageSubOrdersList = new PagedList<SubOrdersQModel>();
        }

        public PagedSetting PagedSetting { get; set; }
        /// <summary>
        /// SubOrdersDetailCode through IsValid are the maintenance and search fields; the nullable
        /// ones can be left unset.
        /// </summary>
        public string SubOrdersDetailCode { get; set; }
        public string SubOrdersName { get; set; }
        /// <summary>附加产品类别（AdditionalProductType 的键）</summary>
        public int? XmlKey { get; set; }
        public string Deparmentcode { get; set; }
        public string DepartmentName { get; set; }
        /// <summary>是否组合跳票（IsGroup）</summary>
        public int? TramState { get; set; }
        public int? IsValid { get; set; }
        public List<SubOrdersQModel> SubOrdersList { get; set; }
        public PagedList<SubOrdersQModel> PageSubOrdersList { get; set; }

        /// <summary>
        /// OrderCode through ProductName are the statistics-row fields. LeaveDate, CreateDate and
        /// Printdate are nullable, so a row may lack any of them.
        /// </summary>
        public string OrderCode { get; set; }
        public string TeamNum { get; set; }
        /// <summary>操作员</summary>
        public string Name { get; set; }
        public decimal TotalAccounts { get; set; }
        public DateTime? LeaveDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? Printdate { get; set; }
        public int OrderSource { get; set; }
        public string CustormerName { get; set; }
        public string ProductName { get; set; }
    }
}

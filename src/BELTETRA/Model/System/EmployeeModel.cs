/*
 * Employee identity with separate EmployeeId and LoginId Guids, plus a code and a name.
 */
using System;

namespace BELTETRA.Model.System
{
    public class EmployeeModel
    {
        public Guid EmployeeId { get; set; }
        public Guid LoginId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}

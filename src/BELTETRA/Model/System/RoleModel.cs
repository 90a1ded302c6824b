/*
 * A role, identified by Guid RoleId, with its display name.
 */
using System;

namespace BELTETRA.Model.System
{
    public class RoleModel
    {
        public Guid RoleId { get; set; }
        public string RoleName { get; set; }
    }
}

/*
 * Maps a bsd_Navigation_Map_Role row that links a navigation item to a role Guid. Only
 * NavigationId is a foreign key, and the int Id key is filled by the database's identity column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALREVAN.Identity.DB
{
    [Table("bsd_Navigation_Map_Role")]
    public class BsdNavigationMapRole
    {
        public int Id { get; set; }
        public Guid NavigationId { get; set; }
        public Guid RoleId { get; set; }
        public Guid? FromSubNavigation { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }

        public virtual BsdNavigation Navigation { get; set; }
    }
}

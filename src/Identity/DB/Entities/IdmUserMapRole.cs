/*
 * Maps a User_Map_Role row, one role assigned to one user within an application. Role and User are
 * the navigation properties for its two foreign keys.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALREVAN.Identity.DB.Entities
{
    [Table("User_Map_Role")]
    public class IdmUserMapRole
    {
        // Filled by the database; the key is (ApplicationId, UserId, RoleId).
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long Id { get; set; }
        /// <summary>
        /// Leads the composite key and has no foreign key to Application.
        /// </summary>
        public Guid ApplicationId { get; set; }
        public Guid UserId { get; set; }
        public Guid RoleId { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }

        public virtual IdmRole Role { get; set; }
        public virtual IdmUser User { get; set; }
    }
}

/*
 * Maps a Right_Map_Role row, one right granted to one role within an application. Right and Role
 * are the navigation properties for its two foreign keys.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALREVAN.Identity.DB.Entities
{
    [Table("Right_Map_Role")]
    public class IdmRightMapRole
    {
        // Filled by the database; the key is (ApplicationId, RightId, RoleId).
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long Id { get; set; }
        /// <summary>
        /// The first part of the composite key, with no foreign key of its own.
        /// </summary>
        public Guid ApplicationId { get; set; }
        public Guid RightId { get; set; }
        public Guid RoleId { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }

        public virtual IdmRight Right { get; set; }
        public virtual IdmRole Role { get; set; }
    }
}

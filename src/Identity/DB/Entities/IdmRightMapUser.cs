/*
 * Maps a Right_Map_User row, one right tied to one user within an application, with flags stored
 * beside the link.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALREVAN.Identity.DB.Entities
{
    [Table("Right_Map_User")]
    public class IdmRightMapUser
    {
        // Filled by the database; the key is (ApplicationId, RightId, UserId).
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid RightId { get; set; }
        public Guid UserId { get; set; }
        /// <summary>
        /// Both bools are non-nullable columns, so each row holds true or false for Enable and for
        /// Inherited.
        /// </summary>
        public bool Enable { get; set; }
        public bool Inherited { get; set; }
        [MaxLength(1024)]
        public string InheritedFromRoles { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }

        public virtual IdmRight Right { get; set; }
        public virtual IdmUser User { get; set; }
    }
}

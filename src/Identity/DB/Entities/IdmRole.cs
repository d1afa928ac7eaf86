/*
 * Maps a Roles row, a role within one application, reached from both its right links and its user
 * links.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALREVAN.Identity.DB.Entities
{
    [Table("Roles")]
    public class IdmRole
    {
        public Guid Id { get; set; }
        /// <summary>
        /// A plain Guid with no foreign key, so its value is not checked against Application.
        /// </summary>
        public Guid ApplicationId { get; set; }
        [Required]
        [MaxLength(64)]
        public string Code { get; set; }
        [Required]
        [MaxLength(128)]
        public string Name { get; set; }
        [MaxLength(1024)]
        public string Description { get; set; }
        public bool IsSystem { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }

        /// <summary>
        /// The Right_Map_Role rows for this role. The migration's cascade deletes them with the
        /// role, and it does the same for the User_Map_Role rows.
        /// </summary>
        public virtual ICollection<IdmRightMapRole> IdmRightMapRole { get; set; }
        public virtual ICollection<IdmUserMapRole> IdmUserMapRole { get; set; }
    }
}

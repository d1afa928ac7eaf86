/*
 * Maps a Rights row, a right within one application, with links to the roles and users that hold
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALREVAN.Identity.DB.Entities
{
    [Table("Rights")]
    public class IdmRight
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// A nullable Guid with no foreign key in the migration, so its value is not checked
        /// against bsd_Navigation.
        /// </summary>
        public Guid? BsdNavigationId { get; set; }
        [Required]
        [MaxLength(128)]
        public string Code { get; set; }
        [Required]
        [MaxLength(128)]
        public string Name { get; set; }
        [MaxLength(512)]
        public string Description { get; set; }
        [MaxLength(64)]
        public string GroupCode { get; set; }
        public bool IsSystem { get; set; }
        public int? Order { get; set; }
        public bool? Status { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }

        /// <summary>
        /// The Right_Map_Role rows for this right, which the migration deletes when the right is
        /// deleted.
        /// </summary>
        public virtual ICollection<IdmRightMapRole> RightsInRole { get; set; }
        public virtual ICollection<IdmRightMapUser> RightsOfUser { get; set; }
    }
}

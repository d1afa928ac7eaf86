/*
 * Maps a row of bsd_Navigation, a tree of navigation items held in one table. ParentId points at
 * another row, and each item can carry role links.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALREVAN.Identity.DB
{
    [Table("bsd_Navigation")]
    public class BsdNavigation
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// Null for a top-level item. The migration's Restrict key stops a parent from being
        /// deleted while children point to it.
        /// </summary>
        public Guid? ParentId { get; set; }
        [Required]
        [MaxLength(64)]
        public string Code { get; set; }
        [Required]
        [MaxLength(128)]
        public string Name { get; set; }
        [Required]
        [MaxLength(900)]
        public string Path { get; set; }
        /// <summary>
        /// Required makes the column non-nullable. Path allows 900 characters and IdPath 450, the
        /// same limits the migration creates.
        /// </summary>
        [Required]
        [MaxLength(450)]
        public string IdPath { get; set; }
        [MaxLength(1024)]
        public string SubUrl { get; set; }
        [MaxLength(128)]
        public string UrlRewrite { get; set; }
        [MaxLength(64)]
        public string IconClass { get; set; }
        public bool HasChild { get; set; }
        public int Level { get; set; }
        public int? Order { get; set; }
        public bool? Status { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }

        public virtual BsdNavigation Parent { get; set; }
        /// <summary>
        /// The children, meaning the rows whose ParentId is this row's Id.
        /// </summary>
        public virtual ICollection<BsdNavigation> InverseParent { get; set; }
        public virtual ICollection<BsdNavigationMapRole> NavigationRole { get; set; }
    }
}

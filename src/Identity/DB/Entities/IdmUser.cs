/*
 * Maps a Users row: identity fields, contact data, credentials, JSON blobs and audit columns, plus
 * links to the user's rights and roles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GALREVAN.Identity.DB.Entities
{
    [Table("Users")]
    public class IdmUser
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// Required makes UserName and Name non-nullable columns of up to 128 characters, so a null
        /// value fails at insert.
        /// </summary>
        [Required]
        [MaxLength(128)]
        public string UserName { get; set; }
        [Required]
        [MaxLength(128)]
        public string Name { get; set; }
        [MaxLength(256)]
        public string Email { get; set; }
        [MaxLength(256)]
        public string PhoneNumber { get; set; }
        [MaxLength(1024)]
        public string Password { get; set; }
        [MaxLength(1024)]
        public string PasswordSalt { get; set; }
        [MaxLength(1024)]
        public string AvatarUrl { get; set; }
        public int? Type { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsSuperUser { get; set; }
        /// <summary>
        /// SettingsJson and UserDetailJson have no MaxLength, so their columns have no length
        /// limit.
        /// </summary>
        public string SettingsJson { get; set; }
        public string UserDetailJson { get; set; }
        public DateTime? JoinDate { get; set; }
        public DateTime? LastActivityDate { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime? CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }

        /// <summary>
        /// The Right_Map_User rows for this user. Deleting the user deletes them, and also its
        /// User_Map_Role rows, through the cascades.
        /// </summary>
        public virtual ICollection<IdmRightMapUser> IdmRightMapUser { get; set; }
        public virtual ICollection<IdmUserMapRole> IdmUserMapRole { get; set; }
    }
}

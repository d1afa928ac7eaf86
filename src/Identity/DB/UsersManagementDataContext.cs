/*
 * Entity Framework Core model for users, roles, rights, navigation entries, user applications and
 * external logins. The constructor sets a short command timeout. OnModelCreating declares
 * composite keys for the three mapping tables, indexes on ApplicationId, delete rules for logins
 * and user-role links, and a conversion for the user timestamps. DatabaseFactory constructs it
 * with the provider options already chosen.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.DB.EntityConverters;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities;

namespace GALREVAN.Identity.DB
{
    public class UsersManagementDataContext : DbContext
    {
        public DbSet<IdmUser> Users { set; get; }
        public DbSet<IdmRight> Rights { set; get; }
        public DbSet<IdmRole> Roles { set; get; } 
        public DbSet<IdmUserMapRole> UserMapRole { set; get; }
        public DbSet<IdmRightMapRole> RightMapRole { get; set; }
        public DbSet<IdmRightMapUser> RightMapUser { get; set; }
        public virtual DbSet<BsdNavigation> BsdNavigation { get; set; }
        public virtual DbSet<BsdNavigationMapRole> BsdNavigationMapRole { get; set; }

        public DbSet<UserApplication> UserApplications { set; get; }

        //AspNet
        public DbSet<AspNetUserLogin> AspNetUserLogins {set; get; }

        public UsersManagementDataContext(DbContextOptions<UsersManagementDataContext> options)
        : base(options)
        {
            // Every command issued through this context times out after 10 seconds.
            Database.SetCommandTimeout(10);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<IdmUser>(ConfigureUserEntity);
            // Composite key of application, right and role, so the same right-role pair can appear
            // only once per application; the next two keys follow the same pattern for users.
            modelBuilder.Entity<IdmRightMapRole>().HasKey(c => new { c.ApplicationId, c.RightId, c.RoleId, });
            modelBuilder.Entity<IdmRightMapUser>().HasKey(c => new { c.ApplicationId, c.RightId, c.UserId, });
            modelBuilder.Entity<IdmUserMapRole>().HasKey(c => new { c.ApplicationId, c.UserId, c.RoleId, });
            // Id is filled in by the database on insert through an identity column.
            modelBuilder.Entity<BsdNavigationMapRole>().Property(c => c.Id).UseIdentityColumn().ValueGeneratedOnAdd();

            // index
            modelBuilder.Entity<IdmRole>().HasIndex(b => b.ApplicationId);
            modelBuilder.Entity<IdmRight>().HasIndex(b => b.ApplicationId);
            modelBuilder.Entity<IdmRightMapRole>().HasIndex(b => b.ApplicationId);
            modelBuilder.Entity<IdmRightMapUser>().HasIndex(b => b.ApplicationId);
            modelBuilder.Entity<IdmUserMapRole>().HasIndex(b => b.ApplicationId);
            modelBuilder.Entity<BsdNavigation>().HasIndex(b => b.ApplicationId);

            //AspNet
            modelBuilder.Entity<AspNetUserLogin>(
                userLogin =>
                {
                    // An external login is identified by provider name plus provider key, so one
                    // provider account maps to at most one row.
                    userLogin.HasKey(c => new { c.LoginProvider, c.ProviderKey });
                    // Deleting a user also deletes that user's external login rows; neither side
                    // exposes a navigation property for this link.
                    userLogin.HasOne<IdmUser>().WithMany().HasForeignKey(x => x.UserId).OnDelete(DeleteBehavior.Cascade);
                });

            // Restrict blocks deleting a role while user-role rows still point to it; those links
            // must be removed first.
            modelBuilder.Entity<IdmUserMapRole>().HasOne(ur => ur.Role).WithMany(r => r.IdmUserMapRole).HasForeignKey(ur => ur.RoleId).OnDelete(DeleteBehavior.Restrict);
        }

        private void ConfigureUserEntity(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<IdmUser> builder)
        {
            builder.HasIndex(b => b.ApplicationId);
            // Both audit timestamps pass through EntityConverter.DateTimeConversionToUtcKind
            // whenever they are read or written.
            builder.Property(r => r.CreatedOnDate).HasConversion(EntityConverter.DateTimeConversionToUtcKind);
            builder.Property(r => r.LastModifiedOnDate).HasConversion(EntityConverter.DateTimeConversionToUtcKind);
        }
    }
}

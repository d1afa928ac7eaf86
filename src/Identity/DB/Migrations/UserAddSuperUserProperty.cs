/*
 * Adds a nullable boolean IsSuperUser column to the Users table and removes it again on rollback,
 * as one step in the schema history of UsersManagementDataContext. Up runs when the database moves
 * forward past this step, and Down undoes exactly the one change Up makes. BuildTargetModel
 * records the whole identity model as it stands once the step is applied: every table, column
 * type, key, index and relationship. The migrator consults that model while turning Up's
 * operations into SQL, which is how the column gets its type when Up names none.
 */
namespace GALREVAN.Identity.DB.Migrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Migrations;

    /// <summary>
    /// Binds the migration to UsersManagementDataContext, so it runs only with that context's
    /// migrations. The ID in the Migration attribute fixes its place, since EF Core orders
    /// migrations by ID and records the ID in its history table once the step is applied.
    /// </summary>
    [DbContext(typeof(UsersManagementDataContext))]
    [Migration("20200706092600_UserAddSuperUserProperty")]
    public class UserAddSuperUserProperty : Migration
    {
        /// <summary>
        /// The column is nullable, so existing rows need no default and read as null. This matches
        /// the bool? IsSuperUser in the target model below, so code reading it has to handle null
        /// as well as true and false.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column name and table here must match the IsSuperUser property and the Users
            // table in BuildTargetModel and in Down; otherwise the model and the real schema drift
            // apart.
            migrationBuilder.AddColumn<bool>(
                name: "IsSuperUser",
                table: "Users",
                // Without a type the target model's SQL Server "bit" is used, which is a bit
                // string on PostgreSQL.
                type: migrationBuilder.IsNpgsql() ? "boolean" : null,
                nullable: true);
        }

        /// <summary>
        /// Dropping the column discards every stored IsSuperUser value, so running Up again later
        /// brings the column back with all rows null.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsSuperUser",
                table: "Users");
        }

        /// <summary>
        /// Describes entity types by name strings rather than CLR types, so it keeps describing
        /// this point in the schema history even if the entity classes change later. It is written
        /// in two passes: first each entity's columns, key, indexes and table, then, further down,
        /// the relationships between them. EF Core merges both passes for the same entity name.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Model-wide settings: identifiers are capped at 128 characters, and integer keys
            // marked ValueGeneratedOnAdd default to SQL Server identity columns. That is why the
            // int and bigint Id columns below become identities while the Guid keys do not.
            _ = modelBuilder
              .HasAnnotation("ProductVersion", "3.1.5")
              .HasAnnotation("Relational:MaxIdentifierLength", 128)
              .HasAnnotation(
                "SqlServer:ValueGenerationStrategy",
                SqlServerValueGenerationStrategy.IdentityColumn);

            // Navigation tree nodes stored in bsd_Navigation. Each node points to its parent
            // through ParentId, and a null ParentId is allowed by the optional relationship
            // declared further down.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.BsdNavigation",
                b =>
                {
                    // The Guid key is marked as generated on add. Because identity columns apply
                    // only to integer types, EF Core supplies the value when the entity is added,
                    // not the database.
                    _ = b.Property<System.Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("ApplicationId")
                    .HasColumnType("uniqueidentifier");

                    // IsRequired makes the column NOT NULL. The nvarchar length and HasMaxLength
                    // agree, so Code holds at most 64 characters.
                    _ = b.Property<string>("Code")
                    .IsRequired()
                    .HasColumnType("nvarchar(64)")
                    .HasMaxLength(64);

                    // The audit columns CreatedByUserId and LastModifiedByUserId are nullable
                    // Guids with no foreign key to Users, so the schema does not check that they
                    // name an existing user.
                    _ = b.Property<System.Guid?>("CreatedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<bool>("HasChild")
                    .HasColumnType("bit");

                    _ = b.Property<string>("IconClass")
                    .HasColumnType("nvarchar(64)")
                    .HasMaxLength(64);

                    _ = b.Property<string>("IdPath")
                    .IsRequired()
                    .HasColumnType("nvarchar(450)")
                    .HasMaxLength(450);

                    _ = b.Property<System.Guid?>("LastModifiedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<int>("Level")
                    .HasColumnType("int");

                    _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.Property<int?>("Order")
                    .HasColumnType("int");

                    _ = b.Property<System.Guid?>("ParentId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<string>("Path")
                    .IsRequired()
                    .HasColumnType("nvarchar(900)")
                    .HasMaxLength(900);

                    // Status is a nullable bit that can hold true, false or null, while HasChild
                    // above is a non-nullable bool and so NOT NULL.
                    _ = b.Property<bool?>("Status")
                    .HasColumnType("bit");

                    _ = b.Property<string>("SubUrl")
                    .HasColumnType("nvarchar(1024)")
                    .HasMaxLength(1024);

                    _ = b.Property<string>("UrlRewrite")
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.HasKey("Id");

                    // This index backs the self-referencing foreign key on ParentId declared
                    // further down, so lookups of a node's children can use an index instead of
                    // scanning the table.
                    _ = b.HasIndex("ParentId");

                    _ = b.ToTable("bsd_Navigation");
                });

            // Links navigation nodes to roles in bsd_Navigation_Map_Role. Only NavigationId is
            // tied to another entity, through a required cascading foreign key further down.
            // RoleId and FromSubNavigation are plain Guid columns with no relationship in this
            // model.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.BsdNavigationMapRole",
                b =>
                {
                    // An int identity key with seed 1 and increment 1, so the first rows get 1, 2,
                    // 3. No key or unique index covers the NavigationId and RoleId pair, so the
                    // schema does not stop the same pair from being stored twice.
                    _ = b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int")
                    .HasAnnotation("SqlServer:IdentityIncrement", 1)
                    .HasAnnotation("SqlServer:IdentitySeed", 1)
                    .HasAnnotation(
                        "SqlServer:ValueGenerationStrategy",
                        SqlServerValueGenerationStrategy.IdentityColumn);

                    // This table keeps only the two dates and has no CreatedByUserId or
                    // LastModifiedByUserId columns, unlike the other entities here.
                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<System.Guid?>("FromSubNavigation")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<System.Guid>("NavigationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("RoleId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.HasKey("Id");

                    _ = b.HasIndex("NavigationId");

                    _ = b.ToTable("bsd_Navigation_Map_Role");
                });

            // Named values per application in bsd_Parameter. Name is required, but no unique index
            // covers it, either within an application or overall, and the table takes part in no
            // relationship.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.BsdParameter",
                b =>
                {
                    _ = b.Property<System.Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("ApplicationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid?>("CreatedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Description")
                    .HasColumnType("nvarchar(1024)")
                    .HasMaxLength(1024);

                    _ = b.Property<System.Guid?>("LastModifiedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasColumnType("nvarchar(64)")
                    .HasMaxLength(64);

                    _ = b.Property<string>("Value")
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.HasKey("Id");

                    _ = b.ToTable("bsd_Parameter");
                });

            // Grants of rights to roles in Right_Map_Role. The composite key on ApplicationId,
            // RightId and RoleId allows each right at most once per role per application.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmRightMapRole",
                b =>
                {
                    _ = b.Property<System.Guid>("ApplicationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("RightId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("RoleId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid?>("CreatedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    // Id is a bigint identity filled by the database on insert, yet it is neither
                    // the key nor indexed. Rows are found by the composite key below.
                    _ = b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("bigint")
                    .HasAnnotation(
                        "SqlServer:ValueGenerationStrategy",
                        SqlServerValueGenerationStrategy.IdentityColumn);

                    _ = b.Property<System.Guid?>("LastModifiedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    // Because ApplicationId leads the composite key, the key's index cannot serve
                    // lookups by RightId or RoleId alone. The two extra indexes cover those
                    // lookups and back the foreign keys declared further down.
                    _ = b.HasKey("ApplicationId", "RightId", "RoleId");

                    _ = b.HasIndex("RightId");

                    _ = b.HasIndex("RoleId");

                    _ = b.ToTable("Right_Map_Role");
                });

            // Rights held by individual users in Right_Map_User, keyed like Right_Map_Role but by
            // UserId. Besides Enable, each row carries Inherited and a free-text
            // InheritedFromRoles of up to 1024 characters. Nothing in this model links that text
            // to the Roles table.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmRightMapUser",
                b =>
                {
                    _ = b.Property<System.Guid>("ApplicationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("RightId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("UserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid?>("CreatedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<bool>("Enable")
                    .HasColumnType("bit");

                    _ = b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("bigint")
                    .HasAnnotation(
                        "SqlServer:ValueGenerationStrategy",
                        SqlServerValueGenerationStrategy.IdentityColumn);

                    _ = b.Property<bool>("Inherited")
                    .HasColumnType("bit");

                    _ = b.Property<string>("InheritedFromRoles")
                    .HasColumnType("nvarchar(1024)")
                    .HasMaxLength(1024);

                    _ = b.Property<System.Guid?>("LastModifiedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.HasKey("ApplicationId", "RightId", "UserId");

                    _ = b.HasIndex("RightId");

                    _ = b.HasIndex("UserId");

                    _ = b.ToTable("Right_Map_User");
                });

            // Rights in the Rights table. BsdNavigationId is a nullable Guid with no relationship
            // declared, so the model enforces no link to bsd_Navigation. Code is required but has
            // no unique index.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmRights",
                b =>
                {
                    _ = b.Property<System.Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("ApplicationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid?>("BsdNavigationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<string>("Code")
                    .IsRequired()
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.Property<System.Guid?>("CreatedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Description")
                    .HasColumnType("nvarchar(512)")
                    .HasMaxLength(512);

                    _ = b.Property<string>("GroupCode")
                    .HasColumnType("nvarchar(64)")
                    .HasMaxLength(64);

                    _ = b.Property<bool>("IsSystem")
                    .HasColumnType("bit");

                    _ = b.Property<System.Guid?>("LastModifiedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.Property<int?>("Order")
                    .HasColumnType("int");

                    _ = b.Property<bool?>("Status")
                    .HasColumnType("bit");

                    _ = b.HasKey("Id");

                    _ = b.ToTable("Rights");
                });

            // Roles in the Roles table. Their links to rights and users live in the mapping
            // tables, whose cascading foreign keys remove a role's mappings when the role is
            // deleted.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmRoles",
                b =>
                {
                    _ = b.Property<System.Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("ApplicationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<string>("Code")
                    .IsRequired()
                    .HasColumnType("nvarchar(64)")
                    .HasMaxLength(64);

                    _ = b.Property<System.Guid?>("CreatedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Description")
                    .HasColumnType("nvarchar(1024)")
                    .HasMaxLength(1024);

                    _ = b.Property<bool>("IsSystem")
                    .HasColumnType("bit");

                    _ = b.Property<System.Guid?>("LastModifiedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.HasKey("Id");

                    _ = b.ToTable("Roles");
                });

            // Role membership in User_Map_Role. It is keyed by ApplicationId, UserId and RoleId,
            // so a user holds a given role at most once per application.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmUserMapRole",
                b =>
                {
                    _ = b.Property<System.Guid>("ApplicationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("UserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("RoleId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid?>("CreatedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("bigint")
                    .HasAnnotation(
                        "SqlServer:ValueGenerationStrategy",
                        SqlServerValueGenerationStrategy.IdentityColumn);

                    _ = b.Property<System.Guid?>("LastModifiedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.HasKey("ApplicationId", "UserId", "RoleId");

                    _ = b.HasIndex("RoleId");

                    _ = b.HasIndex("UserId");

                    _ = b.ToTable("User_Map_Role");
                });

            // The Users table as it stands after Up. It is the only entity this migration changes.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmUsers",
                b =>
                {
                    _ = b.Property<System.Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.Guid>("ApplicationId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<string>("AvatarUrl")
                    .HasColumnType("nvarchar(1024)")
                    .HasMaxLength(1024);

                    _ = b.Property<System.Guid?>("CreatedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Email")
                    .HasColumnType("nvarchar(256)")
                    .HasMaxLength(256);

                    _ = b.Property<bool?>("IsActive")
                    .HasColumnType("bit");

                    // This is the column that Up adds: a nullable bit, so a user row can hold
                    // true, false or null. When Up gives no explicit type, the migrator takes the
                    // type from here.
                    _ = b.Property<bool?>("IsSuperUser")
                    .HasColumnType("bit");

                    _ = b.Property<System.DateTime?>("JoinDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<System.DateTime?>("LastActivityDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<System.Guid?>("LastModifiedByUserId")
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.Property<string>("Password")
                    .HasColumnType("nvarchar(1024)")
                    .HasMaxLength(1024);

                    _ = b.Property<string>("PasswordSalt")
                    .HasColumnType("nvarchar(1024)")
                    .HasMaxLength(1024);

                    _ = b.Property<string>("PhoneNumber")
                    .HasColumnType("nvarchar(256)")
                    .HasMaxLength(256);

                    // nvarchar(max) puts no length limit on the column. The database stores
                    // whatever text is written and does not check that it is valid JSON; the same
                    // holds for UserDetailJson.
                    _ = b.Property<string>("SettingsJson")
                    .HasColumnType("nvarchar(max)");

                    _ = b.Property<int?>("Type")
                    .HasColumnType("int");

                    _ = b.Property<string>("UserDetailJson")
                    .HasColumnType("nvarchar(max)");

                    // UserName is required, but no unique index on it, alone or with
                    // ApplicationId, appears in this model, so the schema does not enforce unique
                    // user names.
                    _ = b.Property<string>("UserName")
                    .IsRequired()
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.HasKey("Id");

                    _ = b.ToTable("Users");
                });

            // Applications in the Application table. Several tables carry an ApplicationId column,
            // yet none has a foreign key to this table here, so deleting an application removes
            // nothing from them.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.SystemApplication",
                b =>
                {
                    _ = b.Property<System.Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                    _ = b.Property<string>("Code")
                    .IsRequired()
                    .HasColumnType("nvarchar(64)")
                    .HasMaxLength(64);

                    _ = b.Property<System.DateTime?>("CreatedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Demo")
                    .HasColumnType("nvarchar(max)");

                    _ = b.Property<string>("Description")
                    .HasColumnType("nvarchar(1024)")
                    .HasMaxLength(1024);

                    _ = b.Property<System.DateTime?>("LastModifiedOnDate")
                    .HasColumnType("datetime2");

                    _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasColumnType("nvarchar(128)")
                    .HasMaxLength(128);

                    _ = b.HasKey("Id");

                    _ = b.ToTable("Application");
                });

            // Second pass: relationships. The tree's parent link is optional because ParentId is a
            // nullable Guid. No delete behavior is named, so EF Core's default for optional
            // relationships applies rather than a cascade.
            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.BsdNavigation",
                b =>
                {
                    _ = b.HasOne("GALREVAN.Identity.DB.BsdNavigation", "Parent")
                        .WithMany("InverseParent")
                        .HasForeignKey("ParentId");
                });

            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.BsdNavigationMapRole",
                b =>
                {
                    // Each mapping row requires an existing navigation node, and deleting a node
                    // deletes its bsd_Navigation_Map_Role rows. InverseParent and NavigationRole
                    // name the collection navigations on BsdNavigation.
                    _ = b.HasOne("GALREVAN.Identity.DB.BsdNavigation", "Navigation")
                        .WithMany("NavigationRole")
                        .HasForeignKey("NavigationId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmRightMapRole",
                b =>
                {
                    // Both foreign keys cascade, so deleting either a right or a role removes
                    // every Right_Map_Role row that references it.
                    _ = b.HasOne("GALREVAN.Identity.DB.Entities.IdmRights", "Right")
                        .WithMany("RightsInRole")
                        .HasForeignKey("RightId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    _ = b.HasOne("GALREVAN.Identity.DB.Entities.IdmRoles", "Role")
                        .WithMany("IdmRightMapRole")
                        .HasForeignKey("RoleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmRightMapUser",
                b =>
                {
                    // Deleting a right or a user removes the Right_Map_User rows that reference
                    // it, including rows marked as Inherited.
                    _ = b.HasOne("GALREVAN.Identity.DB.Entities.IdmRights", "Right")
                        .WithMany("RightsOfUser")
                        .HasForeignKey("RightId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    _ = b.HasOne("GALREVAN.Identity.DB.Entities.IdmUsers", "User")
                        .WithMany("IdmRightMapUser")
                        .HasForeignKey("UserId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            _ = modelBuilder.Entity(
                "GALREVAN.Identity.DB.Entities.IdmUserMapRole",
                b =>
                {
                    // Role membership follows the same pattern: removing a role or a user deletes
                    // the matching User_Map_Role rows. A role deleted this way also loses its
                    // Right_Map_Role rows, because Roles cascades to both mapping tables.
                    _ = b.HasOne("GALREVAN.Identity.DB.Entities.IdmRoles", "Role")
                        .WithMany("IdmUserMapRole")
                        .HasForeignKey("RoleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    _ = b.HasOne("GALREVAN.Identity.DB.Entities.IdmUsers", "User")
                        .WithMany("IdmUserMapRole")
                        .HasForeignKey("UserId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });
        }
    }
}

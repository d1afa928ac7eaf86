/*
 * Builds the identity schema in one step: six base tables first, then four link tables whose
 * foreign keys point at them, then one index per foreign-key column. Each column gets its provider
 * type from its CLR type and length. For example, a string with maxLength 64 becomes nvarchar(64)
 * on SQL Server and character varying(64) on PostgreSQL, and a Guid becomes uniqueidentifier or
 * uuid. Down drops every table that Up creates, dropping each link table before the tables it
 * references.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

namespace GALREVAN.Identity.DB.Migrations
{
    /// <summary>
    /// Creates the model of UserAddSuperUserProperty's snapshot without Users.IsSuperUser. Columns
    /// carry no provider type names and the identity columns carry the annotations of both
    /// providers, so the migration runs on SQL Server and on PostgreSQL.
    /// </summary>
    public partial class ModifyDB
    {
        /// <summary>
        /// Creation order matters: a foreign key can only name a table that already exists. Rights,
        /// Roles, Users and bsd_Navigation therefore come before the link tables that point at
        /// them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Application gets no foreign keys, and no ApplicationId column in the other tables
            // references it, so those values are never checked against its rows. Demo has no
            // maxLength, so it becomes nvarchar(max) on SQL Server and text on PostgreSQL.
            migrationBuilder.CreateTable(
                name: "Application",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    Code = table.Column<string>(maxLength: 64, nullable: false),
                    Name = table.Column<string>(maxLength: 128, nullable: false),
                    Description = table.Column<string>(maxLength: 1024, nullable: true),
                    Demo = table.Column<string>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true)
                },
                constraints: table =>
                {
                    // Id has no identity or default here, so each insert must supply the Guid. The
                    // same holds for every Guid Id key below.
                    table.PrimaryKey("PK_Application", x => x.Id);
                });

            // The self-reference works inside one CreateTable because the table and its foreign
            // key are created together.
            migrationBuilder.CreateTable(
                name: "bsd_Navigation",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    ApplicationId = table.Column<Guid>(nullable: false),
                    Code = table.Column<string>(maxLength: 64, nullable: false),
                    CreatedByUserId = table.Column<Guid>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    HasChild = table.Column<bool>(nullable: false),
                    IconClass = table.Column<string>(maxLength: 64, nullable: true),
                    IdPath = table.Column<string>(maxLength: 450, nullable: false),
                    LastModifiedByUserId = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true),
                    Level = table.Column<int>(nullable: false),
                    Name = table.Column<string>(maxLength: 128, nullable: false),
                    Order = table.Column<int>(nullable: true),
                    ParentId = table.Column<Guid>(nullable: true),
                    Path = table.Column<string>(maxLength: 900, nullable: false),
                    Status = table.Column<bool>(nullable: true),
                    SubUrl = table.Column<string>(maxLength: 1024, nullable: true),
                    UrlRewrite = table.Column<string>(maxLength: 128, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_bsd_Navigation", x => x.Id);
                    // With Restrict, a row whose Id is still another row's ParentId cannot be
                    // deleted, so remove or re-parent the children first. A null ParentId is never
                    // checked, so top-level rows need no parent.
                    table.ForeignKey(
                        name: "FK_bsd_Navigation_bsd_Navigation_ParentId",
                        column: x => x.ParentId,
                        principalTable: "bsd_Navigation",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // bsd_Parameter stands alone: nothing references it and it references nothing, so it
            // can be created and dropped in any position.
            migrationBuilder.CreateTable(
                name: "bsd_Parameter",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    ApplicationId = table.Column<Guid>(nullable: false),
                    CreatedByUserId = table.Column<Guid>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    Description = table.Column<string>(maxLength: 1024, nullable: true),
                    LastModifiedByUserId = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true),
                    Name = table.Column<string>(maxLength: 64, nullable: false),
                    Value = table.Column<string>(maxLength: 128, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_bsd_Parameter", x => x.Id);
                });

            // BsdNavigationId in Rights carries no foreign key. It may hold a Guid with no
            // matching bsd_Navigation row, and deleting a navigation item leaves it unchanged.
            migrationBuilder.CreateTable(
                name: "Rights",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    ApplicationId = table.Column<Guid>(nullable: false),
                    BsdNavigationId = table.Column<Guid>(nullable: true),
                    Code = table.Column<string>(maxLength: 128, nullable: false),
                    CreatedByUserId = table.Column<Guid>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    Description = table.Column<string>(maxLength: 512, nullable: true),
                    GroupCode = table.Column<string>(maxLength: 64, nullable: true),
                    IsSystem = table.Column<bool>(nullable: false),
                    LastModifiedByUserId = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true),
                    Name = table.Column<string>(maxLength: 128, nullable: false),
                    Order = table.Column<int>(nullable: true),
                    Status = table.Column<bool>(nullable: true)
                },
                constraints: table =>
                {
                    // Rights has no foreign keys of its own, while Right_Map_Role and
                    // Right_Map_User refer to its Id.
                    table.PrimaryKey("PK_Rights", x => x.Id);
                });

            // Roles has no foreign keys of its own, while Right_Map_Role and User_Map_Role point
            // at its Id further down.
            migrationBuilder.CreateTable(
                name: "Roles",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    ApplicationId = table.Column<Guid>(nullable: false),
                    Code = table.Column<string>(maxLength: 64, nullable: false),
                    CreatedByUserId = table.Column<Guid>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    Description = table.Column<string>(maxLength: 1024, nullable: true),
                    IsSystem = table.Column<bool>(nullable: false),
                    LastModifiedByUserId = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true),
                    Name = table.Column<string>(maxLength: 128, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Roles", x => x.Id);
                });

            // SettingsJson and UserDetailJson have no maxLength, so they map to unbounded text
            // types. The other strings keep the limits of the IdmUser attributes.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    ApplicationId = table.Column<Guid>(nullable: false),
                    AvatarUrl = table.Column<string>(maxLength: 1024, nullable: true),
                    CreatedByUserId = table.Column<Guid>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    Email = table.Column<string>(maxLength: 256, nullable: true),
                    IsActive = table.Column<bool>(nullable: true),
                    JoinDate = table.Column<DateTime>(nullable: true),
                    LastActivityDate = table.Column<DateTime>(nullable: true),
                    LastModifiedByUserId = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true),
                    Name = table.Column<string>(maxLength: 128, nullable: false),
                    Password = table.Column<string>(maxLength: 1024, nullable: true),
                    PasswordSalt = table.Column<string>(maxLength: 1024, nullable: true),
                    PhoneNumber = table.Column<string>(maxLength: 256, nullable: true),
                    SettingsJson = table.Column<string>(nullable: true),
                    Type = table.Column<int>(nullable: true),
                    UserDetailJson = table.Column<string>(nullable: true),
                    UserName = table.Column<string>(maxLength: 128, nullable: false)
                },
                constraints: table =>
                {
                    // On PostgreSQL the names are created quoted with their case, so hand-written
                    // SQL has to write "Users" and "UserName" in quotes.
                    table.PrimaryKey("PK_Users", x => x.Id);
                });

            // "1, 1" gives SQL Server a seed of 1 and a step of 1. IdentityByDefaultColumn makes
            // PostgreSQL generate the value unless an insert supplies one.
            migrationBuilder.CreateTable(
                name: "bsd_Navigation_Map_Role",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1")
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    FromSubNavigation = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true),
                    NavigationId = table.Column<Guid>(nullable: false),
                    RoleId = table.Column<Guid>(nullable: false)
                },
                constraints: table =>
                {
                    // Here the identity Id alone is the key, so the same NavigationId and RoleId
                    // pair can appear in several rows.
                    table.PrimaryKey("PK_bsd_Navigation_Map_Role", x => x.Id);
                    // Cascade deletes a navigation item's role links along with the item. RoleId
                    // gets no foreign key, so deleting a role leaves these rows in place.
                    table.ForeignKey(
                        name: "FK_bsd_Navigation_Map_Role_bsd_Navigation_NavigationId",
                        column: x => x.NavigationId,
                        principalTable: "bsd_Navigation",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Right_Map_Role",
                columns: table => new
                {
                    ApplicationId = table.Column<Guid>(nullable: false),
                    RightId = table.Column<Guid>(nullable: false),
                    RoleId = table.Column<Guid>(nullable: false),
                    CreatedByUserId = table.Column<Guid>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    Id = table.Column<long>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1")
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    LastModifiedByUserId = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true)
                },
                constraints: table =>
                {
                    // The composite key rejects a second row with the same ApplicationId, RightId
                    // and RoleId, whatever Id the identity column would give it.
                    table.PrimaryKey("PK_Right_Map_Role", x => new { x.ApplicationId, x.RightId, x.RoleId });
                    // Deleting a right deletes its rows here, and Right_Map_User has the same
                    // cascade from Rights.
                    table.ForeignKey(
                        name: "FK_Right_Map_Role_Rights_RightId",
                        column: x => x.RightId,
                        principalTable: "Rights",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Through the RoleId cascade, deleting a role removes its right links here and
                    // its user links in User_Map_Role.
                    table.ForeignKey(
                        name: "FK_Right_Map_Role_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Right_Map_User has the shape of Right_Map_Role with UserId in place of RoleId. It
            // adds Enable and Inherited, which are non-nullable, so every row holds a value for
            // each.
            migrationBuilder.CreateTable(
                name: "Right_Map_User",
                columns: table => new
                {
                    ApplicationId = table.Column<Guid>(nullable: false),
                    RightId = table.Column<Guid>(nullable: false),
                    UserId = table.Column<Guid>(nullable: false),
                    CreatedByUserId = table.Column<Guid>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    Enable = table.Column<bool>(nullable: false),
                    Id = table.Column<long>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1")
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    Inherited = table.Column<bool>(nullable: false),
                    InheritedFromRoles = table.Column<string>(maxLength: 1024, nullable: true),
                    LastModifiedByUserId = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true)
                },
                constraints: table =>
                {
                    // A user can hold a given right only once per application, and a repeat of the
                    // triple fails on insert with a key violation.
                    table.PrimaryKey("PK_Right_Map_User", x => new { x.ApplicationId, x.RightId, x.UserId });
                    table.ForeignKey(
                        name: "FK_Right_Map_User_Rights_RightId",
                        column: x => x.RightId,
                        principalTable: "Rights",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a user removes its right links here and its role links in
                    // User_Map_Role.
                    table.ForeignKey(
                        name: "FK_Right_Map_User_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // User_Map_Role links users to roles per application. It is created last among the
            // link tables, after both Users and Roles exist.
            migrationBuilder.CreateTable(
                name: "User_Map_Role",
                columns: table => new
                {
                    ApplicationId = table.Column<Guid>(nullable: false),
                    UserId = table.Column<Guid>(nullable: false),
                    RoleId = table.Column<Guid>(nullable: false),
                    CreatedByUserId = table.Column<Guid>(nullable: true),
                    CreatedOnDate = table.Column<DateTime>(nullable: true),
                    Id = table.Column<long>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1")
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    LastModifiedByUserId = table.Column<Guid>(nullable: true),
                    LastModifiedOnDate = table.Column<DateTime>(nullable: true)
                },
                constraints: table =>
                {
                    // The same composite-key rule applies here: one row per ApplicationId, UserId
                    // and RoleId.
                    table.PrimaryKey("PK_User_Map_Role", x => new { x.ApplicationId, x.UserId, x.RoleId });
                    table.ForeignKey(
                        name: "FK_User_Map_Role_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_User_Map_Role_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Creates one index per foreign-key column, named IX_<table>_<column>. The indexes
            // serve joins from the parent side and the lookups a parent's delete makes on its
            // children.
            migrationBuilder.CreateIndex(
                name: "IX_bsd_Navigation_ParentId",
                table: "bsd_Navigation",
                column: "ParentId");

            // Covers NavigationId, which the cascade from bsd_Navigation searches when an item is
            // deleted.
            migrationBuilder.CreateIndex(
                name: "IX_bsd_Navigation_Map_Role_NavigationId",
                table: "bsd_Navigation_Map_Role",
                column: "NavigationId");

            // RightId and RoleId get separate indexes because the composite key starts with
            // ApplicationId and cannot serve either column alone.
            migrationBuilder.CreateIndex(
                name: "IX_Right_Map_Role_RightId",
                table: "Right_Map_Role",
                column: "RightId");

            migrationBuilder.CreateIndex(
                name: "IX_Right_Map_Role_RoleId",
                table: "Right_Map_Role",
                column: "RoleId");

            // Right_Map_User indexes its two foreign keys the same way, since ApplicationId leads
            // its key too.
            migrationBuilder.CreateIndex(
                name: "IX_Right_Map_User_RightId",
                table: "Right_Map_User",
                column: "RightId");

            migrationBuilder.CreateIndex(
                name: "IX_Right_Map_User_UserId",
                table: "Right_Map_User",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_User_Map_Role_RoleId",
                table: "User_Map_Role",
                column: "RoleId");

            // The last two indexes cover User_Map_Role, whose key, like the other composite keys,
            // starts with ApplicationId.
            migrationBuilder.CreateIndex(
                name: "IX_User_Map_Role_UserId",
                table: "User_Map_Role",
                column: "UserId");
        }

        /// <summary>
        /// Drops tables in an order the foreign keys allow. Application and bsd_Parameter stand
        /// alone, and every link table goes before bsd_Navigation, Rights, Roles and Users.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table removes its own indexes and foreign keys with it, so no DropIndex
            // or DropForeignKey calls are needed.
            migrationBuilder.DropTable(name: "Application");
            migrationBuilder.DropTable(name: "bsd_Navigation_Map_Role");
            migrationBuilder.DropTable(name: "bsd_Parameter");
            // The three composite-key link tables drop before Rights, Roles and Users, which they
            // reference.
            migrationBuilder.DropTable(name: "Right_Map_Role");
            migrationBuilder.DropTable(name: "Right_Map_User");
            migrationBuilder.DropTable(name: "User_Map_Role");
            // bsd_Navigation goes only after bsd_Navigation_Map_Role. Its own ParentId key points
            // within the table and drops with it.
            migrationBuilder.DropTable(name: "bsd_Navigation");
            migrationBuilder.DropTable(name: "Rights");
            migrationBuilder.DropTable(name: "Roles");
            // Users goes last of the four parents. Moving it above Right_Map_User or User_Map_Role
            // would fail, since their foreign keys still reference it.
            migrationBuilder.DropTable(name: "Users");
        }
    }
}

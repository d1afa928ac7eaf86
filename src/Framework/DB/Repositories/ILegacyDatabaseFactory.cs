/*
 * A marker interface that adds no members to IDatabaseFactory, so it promises only GetDbContext.
 */
using GALREVAN.Framework.DB.SeedWork;

namespace GALREVAN.Framework.DB.Repositories
{
    public interface ILegacyDatabaseFactory : IDatabaseFactory
    {
    }
}

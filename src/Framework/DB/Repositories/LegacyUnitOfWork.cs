using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.DB.SeedWork;

namespace GALREVAN.Framework.DB.Repositories
{
    /// <summary>
    /// Takes the factory's context once; every repository it gives works on that context, and
    /// SaveAsync saves it.
    /// </summary>
    public class LegacyUnitOfWork : ILegacyUnitOfWork
    {
        private readonly DbContext _dbContext;

        public LegacyUnitOfWork(IDatabaseFactory databaseFactory)
        {
            _dbContext = databaseFactory.GetDbContext();
        }

        public LegacyRepository<T> GetRepository<T>() where T : class
        {
            return new LegacyRepository<T>(_dbContext);
        }

        public Task<int> SaveAsync()
        {
            return _dbContext.SaveChangesAsync();
        }
    }
}

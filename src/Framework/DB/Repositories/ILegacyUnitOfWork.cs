/*
 * A contract that LegacyUnitOfWork fulfils by handing out repositories on one shared context and
 * saving that context.
 */
using System.Threading.Tasks;

namespace GALREVAN.Framework.DB.Repositories
{
    public interface ILegacyUnitOfWork
    {
        LegacyRepository<T> GetRepository<T>() where T : class;
        Task<int> SaveAsync();
    }
}

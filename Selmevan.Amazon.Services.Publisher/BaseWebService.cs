/*
 * Gives each service instance one database context, created on the first read of DbContext. The
 * lock is static, so it is shared by every derived service, and the second null check stops two
 * threads racing on the first read from each creating a context.
 */
using Selmevan.Amazon.Database.Processer;

namespace Selmevan.Amazon.Services.Publisher
{
    public class BaseWebService
    {
        internal AmazomDatabaseContext _dbContext;
        private static readonly object lockObj = new();
        public AmazomDatabaseContext DbContext
        {
            get
            {
                if (_dbContext == null)
                {
                    lock (lockObj)
                    {
                        if (_dbContext == null)
                        {
                            _dbContext = new AmazomDatabaseContext();
                        }
                    }
                }
                return _dbContext;
            }
        }
    
}
}

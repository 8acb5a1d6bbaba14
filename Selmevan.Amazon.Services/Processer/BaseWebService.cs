/*
 * Gives each service instance lazily created database contexts, one for the Amazon data and one
 * for the ERP data.
 */
using Selmevan.Amazon.Database.Processer;
using Selmevan.Amazon.Database.ERP;

namespace Selmevan.Amazon.Services.Processer
{
    public class BaseWebService
    {
        internal AmazomDatabaseContext _dbContext;
        internal ErpDatabaseContext _erpDbContext;
        /// <summary>
        /// These locks are static and shared by every instance, even though each instance holds its
        /// own contexts.
        /// </summary>
        private static readonly object lockObj = new object();
        private static readonly object erpLockObj = new object();

        public AmazomDatabaseContext DbContext
        {
            get
            {
                // The outer test skips the lock once the context exists; the inner test stops two
                // racing threads on one instance from each creating a context.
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


        internal ErpDatabaseContext ErpDbContext
        {
            get
            {
                if (_erpDbContext == null)
                {
                    lock (erpLockObj)
                    {
                        if (_erpDbContext == null)
                        {
                            _erpDbContext = new ErpDatabaseContext();
                        }
                    }
                }
                return _erpDbContext;
            }
        }
    }
}

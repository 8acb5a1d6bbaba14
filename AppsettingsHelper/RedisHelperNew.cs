using FreeRedis;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppsettingsHelper
{
    /// <summary>
    /// Built on FreeRedis, where each instance creates its own client, released by Dispose. The
    /// default database is 4, unlike RedisHelper's 2.
    /// </summary>
    public class RedisHelperNew : IDisposable
    {
        private string redisServerIp;

        private string redisServerPort;
        private string redisPassword;

        private RedisClient db;

        public RedisHelperNew(int DB = 4)
        {
            redisServerIp = SystemConfig.RedisServerIp;
            redisServerPort = SystemConfig.RedisServerPort;
            redisPassword = SystemConfig.RedisServerPassword;
            //选择默认的db开始哪写操作，不传db最大 redis16个DB
            db = GetDB(DB);

        }

        /// <summary>
        /// Calling this replaces the instance's client, disposing the old one, so later calls on
        /// this helper use the new database.
        /// </summary>
        public RedisClient GetDB(int dbName = 4)
        {
            ConnectionStringBuilder cb = new ConnectionStringBuilder();
            cb.Database = dbName;
            cb.Host = redisServerIp + ":" + redisServerPort;
            cb.Password = redisPassword;
            db?.Dispose();
            db = new RedisClient(cb);
            return db;
        }

        public void Dispose()
        {
            db.Dispose();
        }

        public string GetStringKey(string key)
        {
            return db.Get(key);
        }

        public T GetValueKey<T>(string key) where T : new()
        {
            string values = db.Get(key);
            // A missing key gives a fresh new T() instead of null, so absent and empty look the
            // same to callers.
            if (values == null) { return new T(); }
            return JsonConvert.DeserializeObject<T>(values);

        }

        /// <summary>
        /// 批量读取记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Dictionary<string, T> BatchGet<T>(List<string> keys) where T : class
        {
            // Duplicates are removed first because Dictionary.Add throws on a repeated key.
            keys = keys.Distinct().ToList();
            // MGET returns one slot per key, in key order, with null for missing keys, so index i
            // lines up with keys[i].
            var values = db.MGet(keys.ToArray()).ToList();
            if (values.Count == 0)
            {
                return new Dictionary<string, T>();
            }
            Dictionary<string, T> dic = new Dictionary<string, T>();
            for (int i = 0; i < keys.Count; i++)
            {
                // Missing keys are left out, so the result can hold fewer entries than keys.
                if (values[i] == null)
                {
                    continue;
                }
                dic.Add(keys[i], JsonConvert.DeserializeObject<T>(values[i]));
            }
            return dic;
        }
    }
}

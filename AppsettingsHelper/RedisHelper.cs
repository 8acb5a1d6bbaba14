/*
 * Wraps a StackExchange.Redis connection for string get, set and delete, hash writes, and batched
 * reads that deserialize JSON into typed objects. Each constructor reads the host, port and
 * password from SystemConfig, opens a new connection and selects one database, 2 by default. Every
 * later call on that instance uses that database. The connection and its options are static, so a
 * new instance replaces them, while earlier instances keep their own db handle.
 */
using Newtonsoft.Json;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AppsettingsHelper
{
    public class RedisHelper
    {
        private string redisServerIp;

        private string redisServerPort;
        private string redisPassword;

        /// <summary>
        /// Static, so it is shared by every instance and overwritten by each constructor call.
        /// </summary>
        private static ConfigurationOptions _redisConfigOpts;  //redis连接参数
        private static ConnectionMultiplexer _redisConnection; //redis连接对象

        IDatabase db;

        public RedisHelper(int DB = 2)
        {
            //PdaApi redis配置选取2号库
            redisServerIp = SystemConfig.RedisServerIp;
            redisServerPort = SystemConfig.RedisServerPort;
            redisPassword = SystemConfig.RedisServerPassword;
            //连接redis参数
            _redisConfigOpts = ConfigurationOptions.Parse($"{redisServerIp}:{redisServerPort}");
            _redisConfigOpts.Password = redisPassword;           //设置密码
            //创建连接对象
            _redisConnection = ConnectionMultiplexer.Connect(_redisConfigOpts);
            //选择默认的db开始哪写操作，不传db最大 redis16个DB
            db = _redisConnection.GetDatabase(DB);
        }

        public IDatabase GetDB()
        {
            return db;
        }

        public void Set(string key, string value, TimeSpan? timespan = null)
        {
            // A null timespan stores the value with no expiry.
            db.StringSet(key, value, timespan);
        }

        public string Get(string key)
        {
            // RedisValue converts implicitly to string, and a missing key gives null.
            return db.StringGet(key);
        }

        public void Delete(string key)
        {
            db.KeyDelete(key);
        }

        /// <summary>
        /// 批量操作删除记录
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public void BatchDelete(List<string> keys)
        {
            try
            {
                // Commands queued on a batch are sent only when Execute is called.
                IBatch batch = db.CreateBatch();
                foreach (var k in keys)
                {
                    // The returned tasks are not awaited, so the method returns once the batch is
                    // sent, without waiting for the deletions to finish.
                    batch.KeyDeleteAsync(k).ConfigureAwait(true);
                }
                batch.Execute();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 批量读取记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="keys"></param>
        /// <returns></returns>
        public List<T> BatchGet<T>(List<string> keys) where T : class
        {
            List<T> list = new List<T>();
            IBatch batch = db.CreateBatch();
            // Tasks are kept in key order, so list position i matches keys[i]; for keys [a, b]
            // with only b stored, the result is [null, objB].
            List<Task<RedisValue>> taskList = new List<Task<RedisValue>>();
            foreach (var k in keys)
            {
                //这里一定要注意，直接await的话，会慢成龟速，作为键的不能await async一下，tasklist批量执行存值时候可以，所以这里需要tasklist，批量取，
                // 至于怎么取出来一个键名，就是redis本身取完是乱的，这就是redis为什么速度这么快，因为它一次性能取很多
                Task<RedisValue> task = batch.StringGetAsync(k);
                taskList.Add(task);
            }
            //通过这个执行 才执行​ IDatabaseAsync.StringSetAsync(KeyValuePair<RedisKey, RedisValue>[], CommandFlags)​,​ IDatabaseAsync.StringGetAsync(RedisKey[], CommandFlags)
            batch.Execute();
            // Each .Result waits for its own reply, which can arrive only after Execute above has
            // sent the batch.
            foreach (var task in taskList)
            {
                T model = task.Result.IsNull ? null : JsonConvert.DeserializeObject<T>(task.Result);
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 保存key-value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="Field"></param>
        /// <param name="json"></param>
        public void SetHash(string key, string Field, string json)
        {
            // Writes one field of the hash at key, replacing any value already in that field.
            db.HashSet(key, Field, json);
        }

        /// <summary>
        /// 批量读取hash记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="Fields"></param>
        /// <returns></returns>
        public List<T> BatchGetHash<T>(string key,List<string> Fields) where T : class
        {
            List<T> list = new List<T>();
            IBatch batch = db.CreateBatch();
            // Tasks follow the order of Fields, so the result lines up with the requested field
            // list.
            List<Task<RedisValue>> taskList = new List<Task<RedisValue>>();
            foreach (var Field in Fields)
            {
                //这里一定要注意，直接await的话，会慢成龟速，作为键的不能await async一下，tasklist批量执行存值时候可以，所以这里需要tasklist，批量取，
                // 至于怎么取出来一个键名，就是redis本身取完是乱的，这就是redis为什么速度这么快，因为它一次性能取很多
                Task<RedisValue> task = batch.HashGetAsync(key, Field);
                taskList.Add(task);
            }
            //通过这个执行 才执行​ IDatabaseAsync.StringSetAsync(KeyValuePair<RedisKey, RedisValue>[], CommandFlags)​,​ IDatabaseAsync.StringGetAsync(RedisKey[], CommandFlags)
            batch.Execute();
            foreach (var task in taskList)
            {
                // A field missing from the hash gives a null entry, as in BatchGet.
                T model = task.Result.IsNull ? null : JsonConvert.DeserializeObject<T>(task.Result);
                list.Add(model);
            }
            return list;
        }
    }
}

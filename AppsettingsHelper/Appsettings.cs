/*
 * Loads appsettings.json from the application base directory into one configuration root, built on
 * first use, and looks up values by colon-separated paths such as "Redis:Ip".
 */
using Microsoft.Extensions.Configuration;
using System;

namespace AppsettingsHelper
{
	/// <summary>
	/// appsettings.json操作类
	/// </summary>
	public class Appsettings
	{
		/// <summary>
		/// Lazy defers reading the file until Instance is first read, and in its default
		/// thread-safe mode it builds only one instance.
		/// </summary>
		static readonly Lazy<Appsettings> InstanceLock = new Lazy<Appsettings>(() => new Appsettings());

		IConfigurationRoot Configuration { get; }

		private Appsettings()
		{
			IConfigurationBuilder builder = new ConfigurationBuilder().SetBasePath(AppDomain.CurrentDomain.BaseDirectory).AddJsonFile("appsettings.json");

			Configuration = builder.Build();
		}

		/// <summary>
		/// 单例
		/// </summary>
		public static Appsettings Instance
		{
			get { return InstanceLock.Value; }
		}

		/// <summary>
		/// 根据路径Key获取对应值
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public string GetByKey(string key)
		{
			// Returns null when the path is absent or names a section instead of a leaf value.
			return Configuration.GetSection(key).Value;
		}

		/// <summary>
		/// 根据配置文件中的连接字符串名称，自动进行匹配对应的连接字符串
		/// </summary>
		/// <returns></returns>
		public string GetConnectionString()
		{
			// Always reads the fixed entry ConnectionStrings:dbName.
			return Configuration.GetConnectionString("dbName");
		}
	}
}

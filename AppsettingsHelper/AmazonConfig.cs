/*
 * Holds Amazon credentials, the token endpoint and the Amazon and ERP SQL Server connection
 * strings. They are read from appsettings.json through the Appsettings singleton when the class is
 * first used. A key missing from the file leaves its field null.
 */
namespace AppsettingsHelper
{
    public class AmazonConfig
    {
        public readonly static string AppID = Appsettings.Instance.GetByKey("Amazon:AppID");
        public readonly static string ClientID = Appsettings.Instance.GetByKey("Amazon:ClientID");
        public readonly static string TokenUrl = Appsettings.Instance.GetByKey("Amazon:TokenUrl");
        public readonly static string Client_Secret = Appsettings.Instance.GetByKey("Amazon:Client_Secret");
        public readonly static string AccessKeyID = Appsettings.Instance.GetByKey("Amazon:AccessKeyID");
        public readonly static string SecretKey = Appsettings.Instance.GetByKey("Amazon:SecretKey");
        /// <summary>
        /// The connection strings come from the ConnectionStrings section, not from the Amazon
        /// section.
        /// </summary>
        public readonly static string AmazonSqlConStr = Appsettings.Instance.GetByKey("ConnectionStrings:SqlServerConnectionAmazonDatabase");
        public readonly static string ERPSqlConStr = Appsettings.Instance.GetByKey("ConnectionStrings:SqlServerConnectionErpDatabase");
    }
}

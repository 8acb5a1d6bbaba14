/*
 * Marks where a user comes from: System is 0, YiCang is 10.
 */
namespace Selmevan.Amazon.Entity.ERP
{
    public enum UserOrigin
    { 
        /// <summary>
        /// 系统用户
        /// </summary>
        System = 0,

        YiCang = 10,

    }
}

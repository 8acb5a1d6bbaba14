using AppsettingsHelper;

namespace Selmevan.Amazon.Entity.DragonBoat
{
    /// <summary>
    /// Members carry no explicit values, so they number from zero in declaration order; inserting
    /// or reordering members changes any stored numbers. Labels come from EnumValueAttr.
    /// </summary>
    public enum PortCodeEnum
    {
        /// <summary>
        /// 深圳海关
        /// </summary>
        [EnumValueAttr("深圳港")]
        CNSZX,

        /// <summary>
        /// 青岛海关
        /// </summary>
        [EnumValueAttr("青岛港")]
        CNTAO,

        /// <summary>
        /// 上海海关
        /// </summary>
        [EnumValueAttr("上海港")]
        CNSHA,

        /// <summary>
        /// 宁波海关
        /// </summary>
        [EnumValueAttr("宁波港")]
        CNNGB,

        /// <summary>
        /// 盐田港
        /// </summary>
        [EnumValueAttr("盐田港")]
        CNYTN,
    }
}

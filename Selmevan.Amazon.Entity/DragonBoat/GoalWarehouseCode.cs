using AppsettingsHelper;

namespace Selmevan.Amazon.Entity.DragonBoat
{
    /// <summary>
    /// 目标城市代码
    /// </summary>
    public enum GoalWarehouseCode
    {
        /// <summary>
        /// 安大略1号仓
        /// </summary>
        [EnumValueAttr("AVP3")]
        AVP3,

        /// <summary>
        /// 沃思堡2号仓
        /// </summary>
        [EnumValueAttr("FTW2")]
        FTW2,

        /// <summary>
        /// 洛杉矶9号仓
        /// </summary>
        [EnumValueAttr("LAX9")]
        LAX9,

        /// <summary>
        /// 长滩8号仓
        /// </summary>
        [EnumValueAttr("LGB8")]
        LGB8,

        /// <summary>
        /// 芝加哥8号仓
        /// </summary>
        [EnumValueAttr("MDW8")]
        MDW8,

        /// <summary>
        /// 奥尔姆1号仓
        /// </summary>
        [EnumValueAttr("OLM1")]
        OLM1,

        /// <summary>
        /// 安大略8号仓
        /// </summary>
        [EnumValueAttr("ONT8")]
        ONT8,

        /// <summary>
        /// 圣贝尔纳迪诺3号仓
        /// </summary>
        [EnumValueAttr("SBD3")]
        SBD3,

        /// <summary>
        /// 圣路易斯6号仓
        /// </summary>
        [EnumValueAttr("STL6")]
        STL6,

        /// <summary>
        /// 塞格国际仓1号仓
        /// </summary>
        [EnumValueAttr("XLX1")]
        XLX1,

        /// <summary>
        /// 塞格国际仓7号仓
        /// </summary>
        [EnumValueAttr("XLX7")]
        XLX7
    }
}

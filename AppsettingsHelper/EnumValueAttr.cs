using System;

namespace AppsettingsHelper
{
    /// <summary>
    /// 枚举属性定义
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class EnumValueAttr : Attribute
    {
        /// <summary>
        /// 中文含义
        /// </summary>
        public string CnName { get; set; }

        /// <summary>
        /// 布局
        /// </summary>
        /// <param name="cnName">中文含义</param>
        public EnumValueAttr(string cnName)
        {
            // CnName holds the Chinese display text for the enum member.
            this.CnName = cnName;
        }
    }
}

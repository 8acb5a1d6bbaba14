using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity.ERP
{
    /// <summary>
    /// erp用户
    /// </summary>
    public class ErpUser
    {
        /// <summary>
        /// 工号
        /// </summary>
        public string WorkNumber { get; set; }

        /// <summary>
        /// 登录账户
        /// </summary>
        public string LoginName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// 是否被锁定
        /// </summary>
        public bool IsLock { get; set; }

        /// <summary>
        /// 是否拥有店铺管理权限
        /// </summary>
        public bool? IsShopAuthority { get; set; }

        /// <summary>
        /// 是否拥有类目权限
        /// </summary>
        public bool? IsCategorycontrol { get; set; }

        /// <summary>
        /// 是否拥有供应商管理权限
        /// </summary>
        public bool? IsSuppliercontrol { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 上次登录时间
        /// </summary>
        public DateTime? LastLoginDate { get; set; }

        /// <summary>
        /// 上次登录错误时间
        /// </summary>
        public DateTime? LastLoginErrorDate { get; set; }

        /// <summary>
        /// 上次登录错误次数
        /// </summary>
        public int? LoginErrorNumber { get; set; }

        /// <summary>
        /// 用户来源
        /// </summary>
        public UserOrigin UserOrigin { get; set; }

        /// <summary>
        /// 部门mainid
        /// </summary>
        public int DepartmentID { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateDate { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Telphone { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public int Gender { get; set; }
        /// <summary>
        /// 钉钉ID
        /// </summary>
        public string DingDingID { get; set; }

        /// <summary>
        /// UnionID
        /// </summary>
        public string Unionid { get; set; }

        /// <summary>
        /// 用友用户标识
        /// </summary>
        public string YC_UId { get; set; } = "";
    }
}

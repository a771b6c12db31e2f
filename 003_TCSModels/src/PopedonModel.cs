using System;
using System.ComponentModel;

namespace TCS.Models
{
    /// <summary>
    /// Holds one menu row together with its module and region, so each entry repeats its region
    /// data.
    /// </summary>
    [Serializable]
    public class PopedonModel : BaseModel
    {
        [DisplayName("模块ID")]
        public string ModuleID { get; set; }
        /// <summary>
        /// 模块名
        /// </summary>
        [DisplayName("模块名")]
        public string ModuleName { get; set; }
        /// <summary>
        /// The only module or menu property with no display name.
        /// </summary>
        public string ModuleImageUrl { get; set; }
        /// <summary>
        /// 菜单ID
        /// </summary>
        [DisplayName("菜单ID")]
        public string MenuID { get; set; }
        /// <summary>
        /// 菜单名称
        /// </summary>
        [DisplayName("菜单名称")]
        public string Menuname { get; set; }
        /// <summary>
        /// 打开窗体的包地址
        /// </summary>
        [DisplayName("")]
        [Description("命名空间/类名")]
        public string NameSpace { get; set; }
        /// <summary>
        /// 子窗体
        /// </summary>
        [DisplayName("")]
        [Description("子项/集序集")]
        public string SubProject { get; set; }
        /// <summary>
        /// 主窗体
        /// </summary>
        [DisplayName("主界面")]
        public object MainPage { get; set; }
        /// <summary>
        /// 菜单排序号
        /// </summary>
        [DisplayName("排序号")]
        public long Menuorder { get; set; }
        /// <summary>
        /// 逻辑删除标记
        /// </summary>
        [DisplayName("逻辑删除标记")]
        public long Isdel { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        [DisplayName("区域名称")]
        public string Regionname { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        [DisplayName("区域编号")]
        public string Regionid { get; set; }
        /// <summary>
        /// 区域排序
        /// </summary>
        [DisplayName("区域排序")]
        public long Regionorder { get; set; }

        /// <summary>
        /// 区域图标
        /// </summary>
        [DisplayName("区域图标")]
        public string Regionimageurl { get; set; }
        /// <summary>
        /// 区域选中后图标
        /// </summary>
        [DisplayName("区域选中后的图标")]
        public string RegionHoverimageurl { get; set; }
    }
}

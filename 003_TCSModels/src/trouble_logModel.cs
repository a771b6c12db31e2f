/*
 * Holds one fault-log record: a nullable decimal ID, an actuator ID string, fault kind and content
 * strings, and a nullable fault time. Each is a property over a private field.
 */
using System;

namespace TCS.Models
{
	/// <summary>
	/// trouble_logModel:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class trouble_logModel
	{
		/// <summary>
		/// The empty constructor leaves every field null, so ID and TroubleTime stay null until
		/// they are set.
		/// </summary>
		public trouble_logModel()
		{}
		#region Model
		/// <summary>
		/// These are nullable, so an unset ID or time reads as null rather than 0 or
		/// DateTime.MinValue.
		/// </summary>
		private decimal? _id;
		private string _equipid;
        private string _troublekind;
		private string _troublecontent;
		private DateTime? _troubletime;
        /// <summary>
        /// 故障类别
        /// </summary>
        public string TroubleKind
        {
            set { _troublekind = value; }
            get { return _troublekind; }
        }
        public decimal? ID
		{
			set{ _id=value;}
			get{return _id;}
		}
		/// <summary>
		/// 执行器ID
		/// </summary>
        public string EquipID
		{
			set{ _equipid=value;}
			get{return _equipid;}
		}
		/// <summary>
		/// 故障内容
		/// </summary>
        public string TroubleContent
		{
			set{ _troublecontent=value;}
			get{return _troublecontent;}
		}
		/// <summary>
		/// 故障时间
		/// </summary>
		public DateTime? TroubleTime
		{
			set{ _troubletime=value;}
			get{return _troubletime;}
		}
		#endregion Model

	}
}

/*
 * Holds a user's id, username and pwd as properties over private fields. The empty constructor
 * leaves id at 0 and both strings null.
 */
using System;

namespace TCS.Models
{
	/// <summary>
	/// userModel:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class userModel
	{
		public userModel()
		{}
		#region Model
		private decimal _id;
		private string _username;
		private string _pwd;
		public decimal id
		{
			set{ _id=value;}
			get{return _id;}
		}
		public string username
		{
			set{ _username=value;}
			get{return _username;}
		}
		public string pwd
		{
			set{ _pwd=value;}
			get{return _pwd;}
		}
		#endregion Model

	}
}

/*
 * A serializable achievement with a title, description, icon name and unlocked flag; the
 * parameterless constructor gives empty strings and locked.
 */
using System;

namespace ralnelin.template{
	[Serializable()]
	public class Achievement {
		public string Title;
		public string Description;
		public string IconName;
		public bool Unlock;

		public Achievement():this(string.Empty,string.Empty,string.Empty,false){}
		public Achievement(string title, string description, string iconName, bool unlock){
			this.Title=title;
			this.Description=description;
			this.IconName=iconName;
			this.Unlock=unlock;
		}
	}
}

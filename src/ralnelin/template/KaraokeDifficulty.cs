/*
 * A named karaoke difficulty with a minimum and maximum offset for each of the perfect, great and
 * good ratings. The parameterless constructor sets an empty name and every offset to zero.
 */
using System;

namespace ralnelin.template{
	[Serializable()]
	public class KaraokeDifficulty {
		public string name;
		public int perfectMinOffset;
		public int perfectMaxOffset;
		public int greatMinOffset;
		public int greatMaxOffset;
		public int goodMinOffset;
		public int goodMaxOffset;

		public KaraokeDifficulty():this(string.Empty,0,0,0,0,0,0){}
		public KaraokeDifficulty(string name, int perfectMinOffset, int perfectMaxOffset, int greatMinOffset, int greatMaxOffset, int goodMinOffset, int goodMaxOffset){
			this.name=name;
			this.perfectMinOffset=perfectMinOffset;
			this.perfectMaxOffset=perfectMaxOffset;
			this.greatMinOffset=greatMinOffset;
			this.greatMaxOffset=greatMaxOffset;
			this.goodMinOffset=goodMinOffset;
			this.goodMaxOffset=goodMaxOffset;
		}
	}
}

/*
 * Serializable pair of app token and secret; the parameterless constructor sets both to empty
 * strings.
 */
using UnityEngine;

namespace ralnelin.template
{
	[System.Serializable]
	public class UpsightData
	{
		public string appToken;
		public string appSecret;

		public UpsightData() : this(string.Empty, string.Empty){}

		public UpsightData(string appToken, string appSecret)
		{
			this.appToken = appToken;
			this.appSecret = appSecret;
		}
	}
}

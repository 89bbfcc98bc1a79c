/*
 * Leveling template whose curve is filled by Json.NET and exposed only as copies.
 */
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class LevelingStaticModel
	{	
		[JsonProperty]
		public readonly string id;

		[JsonProperty]
		protected float[] curve;

		public float[] Curve
		{
			get
			{
				// Clone returns a new array on each read, so callers can't change the stored
				// curve.
				return (float[])curve.Clone();
			}
		}
	}
}

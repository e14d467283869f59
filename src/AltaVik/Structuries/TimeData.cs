/*
 * Value-type timing snapshot, copied into each FixedUpdate and Update call.
 */
namespace AltaVik.Structuries
{
	public struct TimeData
	{
		public float TimeSinceStartUp;
		public float DeltaTime;
	}
}

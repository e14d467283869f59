/*
 * Settings for one notification; Sound, Vibrate and Light start true, while Delay starts at
 * TimeSpan.Zero, Id at 0 and the strings at null.
 */
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
	{
		public int Id;
		public System.TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public bool Sound = true;
		public bool Vibrate = true;
		public bool Light = true;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
	}
}

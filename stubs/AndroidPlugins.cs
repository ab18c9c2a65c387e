// Stand-in for the Android plugins: the player activity, an ad banner service and a social post service (plain, no network).
namespace UnityEngine.Android
{
	public class UnityPlayer
	{
		/// <summary>
		/// A plain object in this stub, not the Android Activity that the Java UnityPlayer class
		/// keeps in its static currentActivity field.
		/// </summary>
		public static object currentActivity = new object();
	}

	public class AdWhirlSettings
	{
		public string adWhirlKey, adSenseAppName, adSenseCompanyName, adSenseChannel, adSenseKeywords;

		public void setAdWhirlKey(string v) => adWhirlKey = v;
		public void setAdSenseAppName(string v) => adSenseAppName = v;
		public void setAdSenseCompanyName(string v) => adSenseCompanyName = v;
		public void setAdSenseChannel(string v) => adSenseChannel = v;
		public void setAdSenseKeywords(string v) => adSenseKeywords = v;
	}

	public class AdWhirlFacade
	{
		public readonly object activity;
		public readonly AdWhirlSettings settings;

		public AdWhirlFacade(object activity, AdWhirlSettings settings)
		{
			this.activity = activity;
			this.settings = settings;
		}

		// visibility is Android's View.VISIBLE (0) or INVISIBLE (4).
		public void showAdWhirl(int visibility)
		{
			bool shown = visibility == 0;
			if (shown == Engine.adVisible)
				return;
			Engine.adVisible = shown;
			Engine.report(shown ? "ad shown" : "ad hidden");
		}
	}

	public class FacebookSettings
	{
		public string appID, imgUrl, caption, description, name, link, message;

		public void setAppID(string v) => appID = v;
		public void setImgUrl(string v) => imgUrl = v;
		public void setCaption(string v) => caption = v;
		public void setDescription(string v) => description = v;
		public void setName(string v) => name = v;
		public void setLink(string v) => link = v;
		public void setMessage(string v) => message = v;
	}

	public class FacebookFacade
	{
		// 0 InProcess, 1 Posted, 2 Failed.
		static int state;

		internal static void reset() => state = 0;

		public static void Post(object activity, FacebookSettings s)
		{
			Engine.report("post appID=" + s.appID + "; name=" + s.name + "; caption=" + s.caption + "; description=" + s.description
				+ "; link=" + s.link + "; imgUrl=" + s.imgUrl + "; message=" + s.message);
			state = string.IsNullOrEmpty(s.appID) || string.IsNullOrEmpty(s.message) ? 2 : 1;
		}

		public static int getState() => state;
	}
}

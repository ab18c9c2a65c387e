/*
 * Builds and drives one Java-side ad banner object through JNI on Android. create() attaches the
 * thread, reads Unity's current activity, fills an AdWhirlSettings object from the static key and
 * AdSense fields, and keeps a global reference to the resulting facade. The show setter calls
 * showAdWhirl on that stored reference, so create() must run first. In the macOS editor both
 * members only log.
 */
using UnityEngine;
using System;

public class AdWhirl { //-------------------------------------------------AdWhirl
	
	private const int INVISIBLE = 4; // View.INVISIBLE
	private const int VISIBLE = 0; // View.VISIBLE
		
	/// <summary>
	/// These static values are read only when create() builds the settings, so changing them
	/// afterwards does not affect an existing facade.
	/// </summary>
	public static string adWhirlKey = "YOUR_ADWHIRL_KEY";
	
	//AdSense
	public static string adSenseAppName = "SF3d-a";
	public static string adSenseCompanyName = "Drasanix' Apps LTD";
	public static string adSenseChannel = "YOUR_ADSENSE_CHANNEL";
	public static string adSenseKeywords = "iphone+games,iphone+applications,online+games,social+games,iphone+accessories,iphone+case,free+games,appstore+games,ipod+touch+accessories,mobile+games,action+games,sport+games";

	/// <summary>
	/// This property can only be set. The bool becomes a view visibility code passed as an IntPtr
	/// argument: false becomes (IntPtr)4 and true becomes (IntPtr)0.
	/// </summary>
	public static bool show{set{if(Application.platform!=RuntimePlatform.OSXEditor) {
		JavaVM.AttachCurrentThread();
        //	"showAdWhirl", "(I)V"
		JNI.CallObjectMethod(adWhirlFacade,JNI.GetMethodID(JNI.FindClass("com/sm/plugins/AdWhirlFacade"),"showAdWhirl","(I)V"),(IntPtr)(value?VISIBLE:INVISIBLE));
	}else Debug.Log("AdWhirl.show :"+value);}}
	
	/// <summary>
	/// This stays zero until create() builds the facade, and the guard in create() checks it so
	/// that repeated calls reuse the first facade.
	/// </summary>
	private static IntPtr adWhirlFacade = System.IntPtr.Zero;
	
	public static void create() {
		
		if(Application.platform!=RuntimePlatform.OSXEditor){
			if (adWhirlFacade == System.IntPtr.Zero) {
				
				// The calling thread must be attached to the Java VM before any JNI lookup.
				JavaVM.AttachCurrentThread();
				IntPtr unityPlayer = JNI.FindClass("com/unity3d/player/UnityPlayer");			
				int currentActivity = JNI.GetStaticFieldID(unityPlayer, "currentActivity", "Landroid/app/Activity;");
				IntPtr actObj = JNI.GetStaticObjectField(unityPlayer,currentActivity);
				
				IntPtr settingsClass = JNI.FindClass("com/sm/plugins/AdWhirlSettings");
				int constructor_ID = JNI.GetMethodID(settingsClass,"<init>", "()V");
				
				IntPtr settings = JNI.NewObject(settingsClass,constructor_ID);
				IntPtr settingsObj = JNI.NewGlobalRef(settings);
				
				//"setAdWhirlKey", "(Ljava/lang/String;)V"
				JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setAdWhirlKey","(Ljava/lang/String;)V"),JNI.NewStringUTF(adWhirlKey));
				
				//AdSense
				
				//AdSense App name
				JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setAdSenseAppName","(Ljava/lang/String;)V"),JNI.NewStringUTF(adSenseAppName));
				//AdSense Company name
				JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setAdSenseCompanyName","(Ljava/lang/String;)V"),JNI.NewStringUTF(adSenseCompanyName));
				//AdSense Channel
				JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setAdSenseChannel","(Ljava/lang/String;)V"),JNI.NewStringUTF(adSenseChannel));
				//AdSense Keywords
				JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setAdSenseKeywords","(Ljava/lang/String;)V"),JNI.NewStringUTF(adSenseKeywords));
				
				IntPtr adWhirlClass = JNI.FindClass("com/sm/plugins/AdWhirlFacade");
				int constructor_ID2 =  JNI.GetMethodID(adWhirlClass,"<init>","(Landroid/app/Activity;Lcom/sm/plugins/AdWhirlSettings;)V");
				
				IntPtr awFacade = JNI.NewObject(adWhirlClass,constructor_ID2,actObj,settings);
				// A global reference keeps the facade valid for later show calls, unlike the local
				// reference that NewObject returns.
				adWhirlFacade = JNI.NewGlobalRef(awFacade);
				
			}
			
		}else Debug.Log("AdWhirl.create()");
	}
}

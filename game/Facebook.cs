/*
 * Posts a story to Facebook from Unity on Android by handing a filled settings object to a static
 * Java facade, then reports the outcome through events. create() spawns a GameObject carrying this
 * component. post() copies the public fields and the given message into a FacebookSettings object
 * and calls the static Post method. Update() polls getState and raises onPosted or onFailed, and
 * close() destroys the GameObject. In the macOS editor no Java calls are made: post only logs, and
 * the state always reads Posted.
 */
using UnityEngine;
using System;

public class Facebook : MonoBehaviour {
	
	/// <summary>
	/// The cast in the state property maps the Java int by position: 0 is InProcess, 1 is Posted
	/// and 2 is Failed.
	/// </summary>
	private enum State {InProcess /*= 0*/, Posted, Failed };
	public delegate void Posted(Facebook arg);
	public delegate void Failed(Facebook arg);
	
	public string appID = "YOUR_FACEBOOK_APP_ID";
	public string imgUrl = "http://www.drasanixapps.example/images/spearfishing_icon.png";
	public string caption = "Drasanix' Apps LTD";
	public string description = "Spearfishing 3D - If you haven't experienced spearfishing yet, this is your opportunity!";
	public string title = "Spearfishing 3D";
	public string link = "http://www.drasanixapps.example/p/applications.html#scroll";
	public string message = "Message";

	/// <summary>
	/// This frame counter paces polling in Update; with DELAY at 10, the Java state is read on
	/// ticks 0, 10, 20 and so on.
	/// </summary>
	int tick = 0;
	private const int DELAY = 10;
	
	public event Posted onPosted;
	
	public event Failed onFailed;
	
	private State state { get { 
			if(Application.platform != RuntimePlatform.OSXEditor){
				
				JavaVM.AttachCurrentThread();
				IntPtr facadeClass = JNI.FindClass("com/sm/plugins/FacebookFacade");				
				int getState_ID = JNI.GetStaticMethodID(facadeClass,"getState", "()I");
				
				
				return (State) JNI.CallStaticIntMethod(facadeClass,getState_ID);
			}else{
				
				return State.Posted;
			}
		}
	} //State
	
	public static Facebook create() {
		GameObject go = new GameObject("Facebook");
		return (Facebook) go.AddComponent(typeof(Facebook));
	}
	
	 public void post(string msg){ if(Application.platform!=RuntimePlatform.OSXEditor) {
		JavaVM.AttachCurrentThread();
		IntPtr unityPlayer = JNI.FindClass("com/unity3d/player/UnityPlayer");			
		int currentActivity = JNI.GetStaticFieldID(unityPlayer, "currentActivity", "Landroid/app/Activity;");
		IntPtr actObj = JNI.GetStaticObjectField(unityPlayer,currentActivity);
		
		IntPtr settingsClass = JNI.FindClass("com/sm/plugins/FacebookSettings");
		int constructor_ID = JNI.GetMethodID(settingsClass,"<init>", "()V");
		
		IntPtr settings = JNI.NewObject(settingsClass,constructor_ID);
		IntPtr settingsObj = JNI.NewGlobalRef(settings);
		
		JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setAppID","(Ljava/lang/String;)V"),JNI.NewStringUTF(appID));
		
		JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setImgUrl","(Ljava/lang/String;)V"),JNI.NewStringUTF(imgUrl));
		
		JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setCaption","(Ljava/lang/String;)V"),JNI.NewStringUTF(caption));
		
		JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setDescription","(Ljava/lang/String;)V"),JNI.NewStringUTF(description));
		
		JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setName","(Ljava/lang/String;)V"),JNI.NewStringUTF(title));
		
		JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setLink","(Ljava/lang/String;)V"),JNI.NewStringUTF(link));
		
		// The message text comes from the msg argument; the message field is not read by post.
		JNI.CallObjectMethod(settingsObj,JNI.GetMethodID(settingsClass,"setMessage","(Ljava/lang/String;)V"),JNI.NewStringUTF(msg));
		
		IntPtr facadeClass = JNI.FindClass("com/sm/plugins/FacebookFacade");
		int Post_ID = JNI.GetStaticMethodID(facadeClass,"Post", "(Landroid/app/Activity;Lcom/sm/plugins/FacebookSettings;)V");
		JNI.CallStaticVoidMethod(facadeClass, Post_ID, actObj, settings);
		// The settings object has already been passed to Post, so its global reference is released
		// here.
		JNI.DeleteGlobalRef(settingsObj);
		}else Debug.Log("Facebook.post("+msg+")");
	}//post
	
	public void close() { 
		Destroy(gameObject); 
	} //close
	
	void Update() {
		// Frames between polls count as InProcess, so no event fires on them. When a poll reads
		// Posted or Failed, the matching event is raised, and it is raised again at every later
		// poll while the state stays the same.
		switch(tick++%DELAY == 0 ? state : State.InProcess) {
		case State.Posted: if(onPosted != null) onPosted(this); break;
		case State.Failed: if(onFailed != null) onFailed(this); break;
		}
		
	} //Update
	
	
}

using UnityEngine;
using System;


public class NativeTools  {

	private class DateCallback : AndroidJavaProxy {
		public DateCallback() : base("android.app.DatePickerDialog$OnDateSetListener") {}
		void onDateSet(AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth) {
			selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
		}
	};
	
	private static DateTime selectedDate = DateTime.Now;
	
	public static void goNative(string inString){
		AndroidJavaClass gks = new AndroidJavaClass("com.sickle.lockpack.Locky");
		AndroidJavaObject bla = new AndroidJavaObject("java.lang.String", inString);
		gks.CallStatic<int>("quickLog", bla);
	}
	public static string getPackages(){
		if(Persistent.isMobile()){
			setContext();
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass gks = new AndroidJavaClass("com.sickle.lockpack.Locky");
			string stringie = gks.CallStatic<string>("getPackages");
			return stringie;
		}else{
			return "Skipping package check...";
		}
	}
	
	public static void runGarbageCollector(){
		if(Persistent.isMobile()){
			setContext();
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass gks = new AndroidJavaClass("com.sickle.lockpack.Locky");
			gks.CallStatic<int>("runGarbageCollector");
		}
	}
	
	public static void setWakeLock(){
		if(Persistent.isMobile()){
			setContext();
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass gks = new AndroidJavaClass("com.sickle.lockpack.Locky");
			gks.CallStatic<int>("setWakeLock");
		}
	}
	
	
	public static void clearWakeLock(){
		if(Persistent.isMobile()){
			
			setContext();
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass gks = new AndroidJavaClass("com.sickle.lockpack.Locky");
			gks.CallStatic<int>("clearWakeLock");
		}
	}
	
	public static void simClick(){
		if(Persistent.isMobile()){
			
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass gks = new AndroidJavaClass("com.sickle.lockpack.Locky");
			gks.CallStatic<int>("simClick",0);
		}
	}
	
   public static void setContext(){
		if(Persistent.isMobile()){
			AndroidJNI.AttachCurrentThread();
			AndroidJavaObject  activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass gks = new AndroidJavaClass("com.sickle.lockpack.Locky");
			gks.CallStatic<int>("setContext",activity);
		}
	}


		   public static void doToast(string inString){
			if(Application.platform ==  RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				Debug.Log("Skipping Toast: " + inString);
				return;
			}
			AndroidJavaObject  activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass  toastClass = new AndroidJavaClass("android.widget.Toast");
			AndroidJavaObject message = new AndroidJavaObject("java.lang.String",inString);
			AndroidJavaRunnable showToast = () => {
				AndroidJavaObject  toast = toastClass.CallStatic<AndroidJavaObject>("makeText",activity,message,0);
				toast.Call("show");
				
			};
			 
			activity.Call("runOnUiThread", showToast);

		}

			   	public static void getDate(){

			AndroidJavaObject  activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaRunnable showPicker = () => {

				AndroidJavaObject picker = new AndroidJavaObject("android.app.DatePickerDialog", activity, new DateCallback(), selectedDate.Year, selectedDate.Month - 1, selectedDate.Day);
				picker.Call("show");
			};
				activity.Call("runOnUiThread", showPicker);

		}
				
					
    }

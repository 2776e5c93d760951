/*
 * Schedules an Android local notification when the scene starts. Start calls
 * NewLocalNotifications, which picks the Russian or English text array by system language and pads
 * it to three strings. It then passes the texts, PeriodNotifyInSeconds, the signal code from
 * typeSignal and RealtimeSend to the static ShowNotification method of a Java class.
 */
using UnityEngine;


public class LocalNotifications : MonoBehaviour {
	
	public enum TypeSignal {Lights,Vibrate,Lights_Vibrate};
	
	public TypeSignal TypeSignalNotify;

	public string[] RusTexts;
	public string[] EngTexts;
	
	/// <summary>
	/// 43200 seconds is 12 hours.
	/// </summary>
	public int PeriodNotifyInSeconds = 43200;

	public bool RealtimeSend = true;
	
	/**
	 * Методы
	 **/
	private int typeSignal(){
		// Returns 0, 1 or 2 in the enum's declaration order, and 0 if no case matches.
		int type = 0;
		switch (TypeSignalNotify) {
			case TypeSignal.Lights:
				type = 0;
				break;
			case TypeSignal.Vibrate:
				type = 1;
				break;
			case TypeSignal.Lights_Vibrate:
				type = 2;
				break;
		}
		return type;
	}

	public void NewLocalNotifications(){
		
		string[] temp;

		if (Application.systemLanguage == SystemLanguage.Russian) {
			temp = RusTexts;
		} else {
			temp  = EngTexts;
		}

		string[] OutTemp = temp;

		// Short arrays are filled with defaults: one text gives {text, product name, "Go to
		// play!"} and none gives the product name twice before "Go to play!". Three or more texts
		// pass through unchanged.
		switch (temp.Length){
		case 0:
			OutTemp = new string[]{Application.productName,Application.productName,"Go to play!"};
			break;
		case 1:
			OutTemp = new string[]{temp[0], Application.productName,"Go to play!"};
			break;
		case 2:
			OutTemp = new string[]{temp[0], temp[1],"Go to play!"};
			break;
		}

		AndroidJavaClass playerClass = new AndroidJavaClass("com.aottanks.localnotifications.LocalNotificationReceiver");
		
		// The using block disposes the Java class reference once the static call returns.
		using(playerClass){
			if(playerClass != null) playerClass.CallStatic("ShowNotification",new object[]{OutTemp,PeriodNotifyInSeconds,typeSignal(),RealtimeSend});
		}
	}
	
	void Start () {
		NewLocalNotifications ();
	}
}

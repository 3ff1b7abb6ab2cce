/*
 * Drives the reconnect panel that PublicPortal opens. Each enable starts a UDP connect. Update
 * waits for the session's receive status to reach 3, then sends a reconnect request with the
 * device identifier and registers for its result. Each attempt gets 18 seconds; after the second
 * timeout the spinner is replaced by a dialog whose yes button restarts and no button quits. The
 * result callbacks only set istatusreconnect, which Update turns into closing the panel or loading
 * the Login scene.
 */
using UnityEngine;
using socketplugin;
public class ReconnectPortal : MonoBehaviour,reconnectListener {

	//-- 0: wait,  1 success,  2 failed
	private int timeoutreconnect;
	private int istatusreconnect;

    public GameObject panelconnect;
    public GameObject loadingconnect;
    public GameObject dialogdisconnect;
	private float timeactiveloading;
	
	private bool isshowdisconnect;
	private bool iscallreconnect;
	
	void OnEnable() {
		resetavarible();
	}
	
	/// <summary>
	/// Resets every flag and starts a fresh connect. It runs on each enable and from the yes
	/// button, so each retry again gets two 18-second attempts.
	/// </summary>
	void resetavarible()
	{
		isshowdisconnect=false;
		timeoutreconnect=1;
		timeactiveloading=Time.time;
		loadingconnect.SetActive(true);
		dialogdisconnect.SetActive(false);
		iscallreconnect=false;
		istatusreconnect=0;
		ShareNetWork.session.ConnectUDP(true);
		
	}
	
	public void callyesreconnect()
	{
		resetavarible();
	}
	
	public void callnoreconnect()
	{
		Application.Quit();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Status 1 closes the panel and reloads ChonPhong if that scene is active; status 2 goes
		// to Login. Either way, istryreconnect is cleared so PublicPortal can detect the next
		// loss.
		if(istatusreconnect>0)
		{
			if(istatusreconnect==1)
            {
                panelconnect.SetActive(false);

                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ChonPhong"))
                {
                    AutoFade.LoadLevel("ChonPhong", 0.5f, 0.2f, Color.clear);
                }
            }else if(istatusreconnect==2){
                AutoFade.LoadLevel("Login", 0.5f, 0.2f, Color.clear);
            }
			
			ShareNetWork.istryreconnect=false;
			istatusreconnect=0;
		}
		// iscallreconnect keeps the request to one per attempt; a timeout clears it so the next
		// attempt can send again.
		if(ShareNetWork.session.ireceiveudp==3 &&! iscallreconnect)
		{
			
			Debug.Log("reconnect thanh cong");
			ShareNetWork.istryreconnect = false;
			iscallreconnect=true;
			string uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
			ShareNetWork.centersenddata.callreconnect(uniqueIdentifier);
			ShareNetWork.session.itsMessenger.setReconnectListener(this);
		}
		// Example: 18 s after enable, timeoutreconnect rises to 2 and a new connect starts; about
		// 18 s later the dialog is shown, and isshowdisconnect stops further checks.
		if(Time.time - timeactiveloading > 18 && !isshowdisconnect)
		{
			if(timeoutreconnect<2)
			{
				Debug.Log("timeoutreconnect<2:"+istatusreconnect);
				timeoutreconnect++;
				iscallreconnect=false;
				timeactiveloading = Time.time;
				ShareNetWork.session.ConnectUDP(true);
			}else
			{
				Debug.Log("Hien thi dialog ket noi:"+istatusreconnect);
				isshowdisconnect=true;
				loadingconnect.SetActive(false);
				dialogdisconnect.SetActive(true);
			}
			
			
		}
	
	}
	//-------- ket qia reconnect
	public void donereconnect(){
		
		istatusreconnect=1;
	}
	
	public void exceptionreconnnect(){
		istatusreconnect=2;
		
	}
}

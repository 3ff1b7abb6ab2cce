/*
 * Watches shared ShareNetWork state every frame in a scene. It shows pending system notifications
 * and returns to the Login scene when the account-lock callback arrives or the lock flag was
 * already set at Start. When either UDP status field of the session reaches 4, it opens
 * panelconnect once. It also copies application pause into session.ispause. The istryreconnect
 * flag keeps the panel from reopening until ReconnectPortal clears it.
 */
using UnityEngine;
using socketplugin;

public class PublicPortal : MonoBehaviour,khoataikhoanListener {
	public GameObject panelconnect;
	
	/// <summary>
	/// Registered in Start as the session's khoataikhoan listener; setting iscalllocktaikhoan makes
	/// the next Update load the Login scene.
	/// </summary>
	public void donekhoataikhoan(string message)
	{
		ShareNetWork.islocktaikhoan=true;
		iscalllocktaikhoan = true;
		ShareNetWork.messlocktaikhoan=message;
	}
	
	private bool iscalllocktaikhoan;
	// Use this for initialization
	void Start () {
        // A lock flag left set from an earlier scene sends this scene back to Login on its first
        // Update.
        if(ShareNetWork.islocktaikhoan)
        {
            iscalllocktaikhoan = true;
        }else
        {
            iscalllocktaikhoan = false;
        }
		// Clearing istryreconnect here re-arms the disconnect check in Update for this scene.
		ShareNetWork.istryreconnect=false;
		ShareNetWork.session.itsMessenger.setKhoataikhoanListener(this);
		
	}

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (ShareNetWork.session != null)
            {
                ShareNetWork.session.ispause = true;
            }
        }
        else
        {
            if (ShareNetWork.session != null)
            {
                ShareNetWork.session.ispause = false;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		if(ShareNetWork.isshowthongbao)
		{
			ShareNetWork.isshowthongbao=false;
			FindObjectOfType<NotiMessage>().ShowNotification(ShareNetWork.messagethongbaohethong);
		}
		if (iscalllocktaikhoan) {
            iscalllocktaikhoan = false;
			AutoFade.LoadLevel ("Login",0.5f, 0.2f, Color.clear);	
        }
		
		if(!ShareNetWork.istryreconnect )
		{
            if(ShareNetWork.session!=null)
            {
                // Either status reaching 4 opens the panel. istryreconnect then blocks this branch
                // until ReconnectPortal resets the flag after a reconnect result.
                if (ShareNetWork.session.iconnectudp == 4 || ShareNetWork.session.ireceiveudp == 4)
                {
                    Debug.Log("mat ket noi goi loading scene");
                    ShareNetWork.istryreconnect = true;
                    panelconnect.SetActive(true);
                }
            }
			
		}
		
	}
}

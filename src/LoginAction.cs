/*
 * Holds the login screen's handlers: each button plays the click sound and prints its own name,
 * and the two text-field handlers store the typed account and password.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using App.Audio;

public class LoginAction : MonoBehaviour {

	private string account;
	private string password;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/*登录按钮响应*/
	public void LoginButtonAction(){
		CommonAudioMgr.Instance.PlayButton ();
		print ("LoginButtonAction");
	}

	/*快速注册*/
	public void RegisterButtonAction(){
		CommonAudioMgr.Instance.PlayButton ();
		print ("RegisterButtonAction");
	}

	/*忘记密码*/
	public void ForgotPassword(){
		CommonAudioMgr.Instance.PlayButton ();
		print ("ForgotPassword");
	}

	/*账号输入*/
	public void AccountTextField(string accountString){
		// Called with each edit of the account field, so the field keeps only the latest text.
		account = accountString;
	}

	/*密码输入*/
	public void PassworkTextField(string passwordString){
		password = passwordString;
	}

	/*关闭*/
	public void CloseButtonAction(){
		print ("CloseButtonAction");
	}
}

/*
 * Drives the login, register and profile panels of the auth screen. Start shows the profile panel
 * with the user's email if the user is already authenticated, and the login panel otherwise. The
 * login and register handlers clear their error text and call the user manager with the typed
 * fields. On NO_ERROR they swap to the profile panel; any other code is written into the error
 * text. ShowLogin and ShowSignUp switch between the two form panels.
 */
using UnityEngine;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using UnityEngine.UI;
using Renvetra.Onyx.Unity;

public class AuthUi : MonoBehaviour {

	[Header("Panel")]
	public GameObject PanelLogin;
	public GameObject PanelRegister;
	public GameObject PanelProfile;

	[Header("Login")]
	public InputField LoginEmailInput;
	public InputField LoginPasswordInput;
	public Button LoginButton;
	public Text LoginErrorText;
	
	[Header("Register")]
	public InputField RegisterEmailInput;
	public InputField RegisterPasswordInput;
	public InputField RegisterPassword2Input;
	public Button RegisterButton;
	public Text RegisterErrorText;

	[Header("Profile")]
	public Text ProfileName;

	// Use this for initialization
	void Start () {

		// Clears any error text left in the scene before a panel is shown.
		LoginErrorText.text = string.Empty;
		RegisterErrorText.text = string.Empty;

		if (OnyxManager.Instance.User.IsAuthenticated) 
		{
			PanelLogin.SetActive(false);
			PanelRegister.SetActive(false);

			ProfileName.text = OnyxManager.Instance.User.Profile.Email;
			PanelProfile.SetActive(true);
		} 
		else 
		{
			PanelLogin.SetActive(true);
			PanelRegister.SetActive(false);
			PanelProfile.SetActive(false);
		}
	}

	public void CloseUI()
	{
		OnyxManager.Instance.User.HideAuthUI ();
	}

	public void OnLoginEmailClicked()
	{
		LoginErrorText.text = string.Empty;

		// After success the callback reads Profile.Email, so the user manager must have filled
		// Profile by the time it reports NO_ERROR.
		OnyxManager.Instance.User.AuthByEmail (LoginEmailInput.text, LoginPasswordInput.text, (ServerResponseMessage response)=>
		{
			if(response.ErrorCode == ResponseCode.NO_ERROR)
			{
				PanelLogin.SetActive(false);

				ProfileName.text = OnyxManager.Instance.User.Profile.Email;
				PanelProfile.SetActive(true);
			}
			else
			{
				// The response code is formatted into the brackets, giving text such as "Login
				// failed [code]".
				LoginErrorText.text = string.Format("Login failed [{0}]", response.ErrorCode);
			}
		});
	}

	public void OnRegisterClicked()
	{
		RegisterErrorText.text = string.Empty;

		// A confirmation that differs from the password is refused before anything is sent.
		if (RegisterPasswordInput.text != RegisterPassword2Input.text)
		{
			RegisterErrorText.text = "Register failed [passwords do not match]";
			return;
		}

		// Reaches the server only once both password fields match exactly.
		OnyxManager.Instance.User.RegisterByEmail(RegisterEmailInput.text, RegisterPasswordInput.text, (ServerResponseMessage response)=>
		{
			if(response.ErrorCode == ResponseCode.NO_ERROR)
			{
				PanelRegister.SetActive(false);

				ProfileName.text = OnyxManager.Instance.User.Profile.Email;
				PanelProfile.SetActive(true);
			}
			else
			{
				RegisterErrorText.text = string.Format("Register failed [{0}]", response.ErrorCode);
			}
		});
	}

	/// <summary>
	/// Neither toggle touches the profile panel, so it stays as Start or a callback left it.
	/// </summary>
	public void ShowLogin()
	{
		PanelLogin.SetActive(true);
		PanelRegister.SetActive(false);
	}

	public void ShowSignUp()
	{
		PanelLogin.SetActive(false);
		PanelRegister.SetActive(true);
	}
}

// The sign-up form. Its fields are IMGUI text fields drawn over the InputFields' rectangles.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the sign-up window. Ten InputFields, named after the LobbyRegisterUser fields they
	/// fill, sit under Main, along with three buttons bound to the component.
	/// </summary>
	[Scene("LobbyRegisterUser", "TLobbyRegisterUser")]
	static void LobbyRegisterUser()
	{
		Transform canvas = Child(null, "Canvas", typeof(Canvas));
		Transform main = Window(canvas, "Main", 0, 0);
		LobbyRegisterUser reg = main.gameObject.AddComponent<LobbyRegisterUser>();
		reg.inputId = Add<InputField>(main, "inputId");
		reg.inputNick = Add<InputField>(main, "inputNick");
		reg.inputPass = Add<InputField>(main, "inputPass");
		reg.inputPass2 = Add<InputField>(main, "inputPass2");
		reg.inputPhone = Add<InputField>(main, "inputPhone");
		reg.inputHPass = Add<InputField>(main, "inputHPass");
		reg.inputDepositName = Add<InputField>(main, "inputDepositName");
		reg.inputBankName = Add<InputField>(main, "inputBankName");
		reg.inputAccountInfo = Add<InputField>(main, "inputAccountInfo");
		reg.inputCode = Add<InputField>(main, "inputCode");
		// The alert is created on the canvas rather than under Main, so it lies outside the
		// registration window.
		reg.alertDlg = Alert(canvas);
		Button(main, "ButtonRegister", reg.PressRegister);
		Button(main, "ButtonOK", reg.PressOK);
		Button(main, "ButtonCancel", reg.PressCancel);
		Add<DisConnectUI>(null, "DisConnectUI");
	}
}

/*
 * Singleton rate-prompt popup built on MessagePopup. ShowAskRate fills the prompt text and logs a
 * tracking event. The yes and no handlers log the answer and then hide; yes also calls the
 * plugin's rate action. The checkbox toggles a stored preference, and that value decides which
 * no-event is logged.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskPopup : MessagePopup {

	private static AskPopup _instance;
	private Button CheckBox;
	public PlayerPreferenceBool NeverAgain;
	public Image cross;
	public Text askText;

	public static AskPopup Instance {
		get { return _instance; }
	}

	void Awake()
	{
		// A second copy destroys both itself and its object, so Instance keeps pointing at the
		// first one.
		if (_instance != null && _instance != this) {
			Destroy (this);
			Destroy (this.gameObject);
			return;
		} else {
			_instance = this;
		}
	}

	public void ShowAskRate()
	{
		askText.text = TextManager.translate["res_ask4rate"].Replace("%1s",TextManager.translate["app_name"]);
		PluginScript.Instance.track("Ask4Rate/Show");
	}
	
	public void HideRate()
	{
		Hide();
	}

	public void yesClicked()
	{	PluginScript.Instance.track("Ask4Rate/Yes");
		PluginScript.Instance.rate();
		HideRate();
	}

	public void NoClicked()
	{
		if(NeverAgain.val)
		{
			PluginScript.Instance.track("Ask4Rate/NeverAgain");
		}
		else
		{
			PluginScript.Instance.track("Ask4Rate/No");
		}
		HideRate();
	}

	public void CheckBoxClicked()
	{
		// The cross image mirrors the stored flag, so each click flips both together.
		if(!NeverAgain.val)
		{
			NeverAgain.val = true;
			cross.gameObject.SetActive(true);
		}
		else
		{
			NeverAgain.val = false;
			cross.gameObject.SetActive(false);
		}

	}
	
}

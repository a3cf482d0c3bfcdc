/*
 * Registers MyGLoader as the loader type, then in Start scales the UI, opens a BagWindow from the
 * bag button and quits on Escape.
 */
using UnityEngine;
using FairyGUI;

public class BagMain : MonoBehaviour
{
	private GComponent _mainView;
	private BagWindow _bagWindow;
	void Awake()
	{
		// Done in Awake so the loader type is set before the UI setup in Start runs.
		UIObjectFactory.SetLoaderExtension(typeof(MyGLoader));
	}
	// Use this for initialization
	void Start () 
	{
		Application.targetFrameRate = 60;
		Stage.inst.onKeyDown.Add(OnKeyDown);

		GRoot.inst.SetContentScaleFactor(1136, 640);
		
		_mainView = this.GetComponent<UIPanel>().ui;
		_bagWindow = new BagWindow();
		_mainView.GetChild("bagBtn").onClick.Add(() => {
			_bagWindow.Show();	
		});
	}

	void OnKeyDown(EventContext context)
	{
		if (context.inputEvent.keyCode == KeyCode.Escape)
			Application.Quit();
	}
}

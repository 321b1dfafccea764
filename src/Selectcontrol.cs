/*
 * Car selection screen: arrow keys step a one-based choice through CandyCar, showing only that car
 * and disabling the button at either end. Confirming stores the zero-based index in
 * StaticManager.CurrentCar, saves the one-based choice in PlayerPrefs for next time, and loads the
 * main game scene.
 */
using UnityEngine;
using UnityEngine.UI;


public class Selectcontrol : MonoBehaviour {
	// Use this for initialization

	private int _carTotal;
	public GameObject[] CandyCar;

	public Button prevBtn;
	public Button nextBtn;

	private int _curCarNum = 1;

	void Start () {
		_carTotal =CandyCar.Length;
		// GetInt yields 0 when nothing was saved, so the first car is kept as the default.
		int temp = PlayerPrefs.GetInt("hasSelectCar");
		if (temp>0)
		{
			_curCarNum = temp;
		}
		showCar (_curCarNum-1);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Joystick1Button0) ||Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.UpArrow))
		{	
			doStart();
		}
		
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{	
			goPrev();		
		}
		
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{	
			goNext();		
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			doQuit();
		}
	}

	public void doQuit()
	{
		Application.Quit ();
	}

	public void doStart()
	{
		StaticManager.CurrentCar = _curCarNum-1;
		PlayerPrefs.SetInt("hasSelectCar",_curCarNum);
		Application.LoadLevel("MainGame");	
	}

	public void goPrev()
	{
		if (_curCarNum>1)
		{
			_curCarNum--;
			showCar(_curCarNum-1);
		}
	}

	public void goNext()
	{
		if (_curCarNum<_carTotal)
		{
			_curCarNum++;
			showCar(_curCarNum-1);
		}
	}

	void showCar(int num)
	{
		// With a single car, index 0 takes this first branch and leaves next enabled, though
		// goNext still refuses to move.
		if (num == 0) {
			prevBtn.interactable = false;
			nextBtn.interactable = true;
		}else if(num == _carTotal-1)
		{
			prevBtn.interactable = true;
			nextBtn.interactable = false;
		}else
		{
			prevBtn.interactable = true;
			nextBtn.interactable = true;
		}
		for (int i = 0 ; i< _carTotal;i++)
			CandyCar[i].SetActive(false);

		CandyCar [num].SetActive (true);
	}
}

/*
 * Runs a play session: starts the selected car, steers it one unit sideways per arrow press,
 * spawns candies and barriers ahead of it, scores pickups against a randomly chosen tip, and
 * raises the level. Other scripts reach it only through StaticManager flags, which Update reads
 * and clears: SphereScore reports a pickup, SphereStatus asks for the next candy, BarrierStatus
 * for a barrier, and LevelChange and GameIsOver mark progress and the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainControl : MonoBehaviour {

	public GameObject[] CandyCar;
	public GameObject[] CandyTip;
	private Object[] Candys;
	/// <summary>
	/// Static so the camera can follow its z; chosen in Start from StaticManager.CurrentCar.
	/// </summary>
	public static GameObject CurrentCandy;

	public Text ThisScore;
	public Text HiScore;
	public Text TipText;
	public Text GetText; 
	public GameObject ImageRestart;
	public GameObject ImageStart;

	private int _hiValue;
	public AudioManager newAudioManager;

	/// <summary>
	/// One-shot request read in FixedUpdate, which pushes the car forward once and clears it.
	/// </summary>
	private  bool _isSpeedUp=false;

	private int _levels=1;
	private int _levelTotal=20;
	private int _changeScore=5;

	private int _currentCandyTypeNum=1;
	private Object _barrierObject;
	/// <summary>
	/// Index of the shown tip; it is matched against SphereScore minus one and reused as the Candys
	/// index, so tips, Candys and pickup tag numbers share one order.
	/// </summary>
	private int _currentCandy;
	private int _barrierLength=0;
	/// <summary>
	/// Matching pickups needed in a row for one point, from 1 to 5.
	/// </summary>
	private int _tipTextNum;

	private int _currentScore=0;
	private int _currentGetCandy=0;
	private int _NumberRange = 5;
	

	// Use this for initialization
	void Start () {
		newAudioManager.PlayBackgrundSounds ();
		CurrentCandy = CandyCar[StaticManager.CurrentCar];  
		CurrentCandy.SetActive(true);
		StaticManager.InitialCarPosition=CurrentCandy.transform.position.z;

		// GetInt returns 0 when no score has been saved yet.
		_hiValue =PlayerPrefs.GetInt("HiValue");
		HiScore.text = "最高分："+_hiValue.ToString();	

		Candys = new Object[4];
		Candys [0] =Resources.Load("Sphere");
		Candys [1] =Resources.Load("TipCube");
		Candys [2] =Resources.Load("TipCapsule");
		Candys [3] =Resources.Load("TipCylinder");

		_barrierObject =Resources.Load("Barrier");
	}
	
	// Update is called once per frame
	void Update () {
		if (StaticManager.CarIsRun==false&&!ImageRestart.activeInHierarchy)
		{
			if (Input.GetKeyDown(KeyCode.Joystick1Button0)||Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.UpArrow))
			{	
				start();
			}
		}

		if (StaticManager.CarIsRun&&Input.GetKeyDown(KeyCode.LeftArrow))
		{	
			goLeft();		
		}

		if (StaticManager.CarIsRun&&Input.GetKeyDown(KeyCode.RightArrow))
		{	
			goRight();		
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			quit();
		}

		if (StaticManager.CarIsRun)
		{
			ThisScore.text = "得分：" + _currentScore.ToString();
			GetText.text = "获得："+_currentGetCandy.ToString();
		}

		if (StaticManager.GameIsOver==true)
		{
			// Cleared first so the panel, the save and the sound happen once per game over.
			StaticManager.GameIsOver = false;
			ImageRestart.SetActive(true);
			if (_currentScore>_hiValue)
			{
				PlayerPrefs.SetInt("HiValue",_currentScore);
			}
			newAudioManager.PlaySound (3);
		}

		if (ImageRestart.activeInHierarchy)
		{
			if (Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.UpArrow))
			{	
				ReStartGame();
			}
		}

		if (StaticManager.SphereScore>0)
		{
			// Example: with tip index 1 and _tipTextNum 3, three pickups reporting 2 in a row earn
			// a point; any other pickup resets the count.
			if(_currentCandy==StaticManager.SphereScore-1)
			{
				_currentGetCandy++;
				if(_currentGetCandy==_tipTextNum)
				{
					_currentScore++;
					_currentGetCandy=0;
					setTip();
					// Every fifth point, at 5, 10 and so on, advances a level.
					if(_currentScore%_changeScore==0)
					{
						StaticManager.LevelChange=true;
						newAudioManager.PlaySound(11);
					}else{
						newAudioManager.PlaySound(4);
					}

				}else{
					newAudioManager.PlaySound(9);
				}
			}else{
				newAudioManager.PlaySound(10);
				_currentGetCandy=0;	
			}
			StaticManager.SphereScore=0;	
		}

		if (StaticManager.LevelChange)
		{
			if (_levels<_levelTotal)
			{
				_levels++;
				// Odd levels spawn only the tip's candy, while even levels mix in the next type.
				if(_levels%2==1)
				{
					_currentCandyTypeNum=1;
				}else{
					_currentCandyTypeNum=2;
				}

				if(_levels==5||_levels==9||_levels==13||_levels==17)
				{
					_isSpeedUp=true;
					_barrierLength=0;
				}

				if(_levels==3||_levels==7||_levels==11||_levels==15||_levels==19)
				{
					// Integer division gives widths 1, 2, 3, 4 and 5 at levels 3, 7, 11, 15 and
					// 19; speed-up levels reset it to 0, which pauses barriers.
					_barrierLength=(_levels+1)/4;
					StaticManager.BarrierStatus=true;
				}

				if(_levels==15)
				{
					_NumberRange=9;
				}
			}
			StaticManager.LevelChange=false;
		}

		if (StaticManager.SphereStatus)
		{
			StartCoroutine(StartGenerte());
			StaticManager.SphereStatus=false;
		}

		if (StaticManager.BarrierStatus && _barrierLength>0)
		{
			Debug.Log(_levels);
			StartCoroutine(StartGenerteBarrier());
			StaticManager.BarrierStatus=false;
		}


	}

	void setTip()
	{
		_tipTextNum =Random.Range (1,6);
		TipText.text = "提示："+_tipTextNum.ToString();

		for (int i =0; i<CandyTip.Length;i++)
			CandyTip[i].SetActive(false);
		_currentCandy = Random.Range(0, CandyTip.Length);
		CandyTip [_currentCandy].SetActive (true);
	}

	public void start()
	{
		StaticManager.CarIsRun=true;
		_isSpeedUp = true;
		ImageStart.SetActive (false);
		newAudioManager.PlaySound (1);
		setTip ();

		StaticManager.SphereStatus=true;
	}

	void FixedUpdate()
	{
		if (_isSpeedUp)
		{
			CurrentCandy.GetComponent<Rigidbody>().AddForce(Vector3.forward * 55f);
			_isSpeedUp=false;
		}
	}
	

	public void quit()
	{
		Application.Quit();
	}

	public void goLeft()
	{
		Vector3 temp = CurrentCandy.transform.position;
		temp.x-=1;
		CurrentCandy.transform.position =temp;
	}

	public void goRight()
	{
		Vector3 temp = CurrentCandy.transform.position;
		temp.x+=1;
		CurrentCandy.transform.position =temp;
	}

	public void ReStartGame()
	{
		StartCoroutine(ReStartGameForAWhile());
		
	}

	IEnumerator ReStartGameForAWhile()
	{
		yield return new WaitForSeconds(1f);
		// Statics outlive the scene reload, hence this reset.
		StaticManager.SphereScore=0;
		ImageRestart.SetActive(false);
		StaticManager.SphereStatus = false;
		Application.LoadLevel(1);
	}

	IEnumerator StartGenerte()
	{
		yield return new WaitForSeconds(0.5f);		
		GeneratePlanet();		
	}

	void GeneratePlanet()
	{		
		int NewCandyType = 0;
		if (_currentCandyTypeNum == 1) 
		{
			NewCandyType = _currentCandy;
		}else
		{
			// Rolls 1 to _NumberRange inclusive, and 1 to 3 keep the tip's type, so 3 of 5 match
			// before level 15 and 3 of 9 after; index 3 wraps to 0.
			int temp = Random.Range(1,_NumberRange+1);
			if (temp<4)
			{
				NewCandyType = _currentCandy;
			}else
			{
				NewCandyType = _currentCandy+1;
				if (NewCandyType == Candys.Length)
					NewCandyType = 0; 
			}			
		}

		GameObject star = Instantiate(Candys[NewCandyType]) as GameObject;
		// x lands between -5.9 and 6.2, and z between 7.7 and 11 units ahead of the car.
		star.transform.position=new Vector3 (Random.Range(-5.9f,6.2f),star.transform.position.y,CurrentCandy.transform.position.z+4.7f+Random.Range(3,6.3f));	

	}

	IEnumerator StartGenerteBarrier()
	{
		yield return new WaitForSeconds(0.5f);		
		GenerateBarrier();		
	}

	void GenerateBarrier()
	{	
		GameObject star = Instantiate(_barrierObject) as GameObject;
		// Barriers sit 8.3 to 11.6 units ahead, and each width step widens local x scale by one.
		star.transform.position=new Vector3 (Random.Range(-5.9f,6.2f),star.transform.position.y,CurrentCandy.transform.position.z+5.3f+Random.Range(3,6.3f));
		Vector3 tempVec = star.transform.localScale;
		tempVec.x+=_barrierLength;
		star.transform.localScale = tempVec;
	}

}

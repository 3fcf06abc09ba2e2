/*
 * Builds a balloon-pop mode at startup. It reads a header XML asset for the wave count and the
 * number of config files per wave, and picks one config file per wave at random. It then loads
 * each chosen wave XML from Resources and creates one fruit balloon prefab per listed balloon,
 * stacking them downward. Finally it raises a completion event. Init runs these steps in a fixed
 * order because each step fills the arrays the next one indexes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

public class mgr_BalloonPop_Config : MonoBehaviour 
{
#region PUBLIC_MEMBERS
	/// <summary>
	/// Set in Awake, so other scripts should read it no earlier than their own Start.
	/// </summary>
	public static 		mgr_BalloonPop_Config		s_Instance;
	
	public 		TextAsset						modeXMLHeader;
#endregion

#region PRIVATE_MEMBERS
	private 	BalloonPopHeader				mode;
	private 	StringReader					modeXMLReader;
	private 	SerializableWave[]				waveObjects;
	public 		Wave[]							waves;
	/// <summary>
	/// One chosen config number per wave, indexed by wave number starting at zero.
	/// </summary>
	private 	int[]							modeConfiguration;
	/// <summary>
	/// Starts empty and is only appended to, so it describes the picks from a single Init run.
	/// </summary>
	private 	string							masterConfiguration	= string.Empty;
#endregion

#region STATIC VARIABLE GAME OBJECT REFERENCES
	public 		GameObject						appleBalloonPrefab;
	public 		GameObject						bananaBalloonPrefab;
	public 		GameObject						cantaloupeBalloonPrefab;
	public 		GameObject						pineappleBalloonPrefab;
	public 		GameObject						strawberryBalloonPrefab;
	public 		GameObject						tomatoBalloonPrefab;
	public 		GameObject						holidayBalloonPrefab;
	public 		GameObject						figglecornBalloonPrefab;
#endregion

#region EVENT_HANDLERS
	/// <summary>
	/// Raised once, at the end of Init, after every balloon object has been created.
	/// </summary>
	public event 	EventHandler<BalloonPopConfigEventArgs>		MODE_CONFIGURATION_COMPLETE;
#endregion

#region PROPERTIES
	public string MasterConfiguration
	{
		get{ return masterConfiguration; }
		private set{ masterConfiguration = value; }
	}
#endregion
#region CUSTOM
	protected virtual void OnModeConfigurationComplete(BalloonPopConfigEventArgs e)
	{
		if(MODE_CONFIGURATION_COMPLETE != null)
		{
			MODE_CONFIGURATION_COMPLETE(this, e);
		}
	}
#endregion

#region UNITY_DEFAULT
	void Awake()
	{
		// Assigned in Awake, before any Start, so subscribers can reach the instance and attach to
		// the event before Init dispatches it.
		s_Instance = this;
	}

	void Start () 
	{
		Init();
	}
#endregion

#region INIT
	private void Init()
	{
		// Must run first, because it sizes waveObjects and fills modeConfiguration, which the
		// later steps depend on.
		GenerateModeConfigData();
		DeserializeModeData();
		CreateModeGameObjects();
		SetModeGameObjectsRuntimeData();
		DispatchModeConfigComplete();

		Debug.Log("mgr_BalloonPop_Config Init completed");
	}
#endregion

#region SETUP_MODE_CONFIGURATION
	private void GenerateModeConfigData()
	{
		modeXMLReader = new StringReader(modeXMLHeader.text);
		mode = new BalloonPopHeader();
		mode = mode.Load(modeXMLReader);
		modeXMLReader.Close();
		// Both arrays are sized from the header, and later loops assume one entry per wave.
		waveObjects = new SerializableWave[mode.waveCount];
		modeConfiguration = new int[mode.waveCount];

		for(int i = 0; i < mode.waveCount; ++i)
		{
			// The upper bound of the int overload of Range is exclusive, so with
			// configFilesPerWave[i] = 3 the pick is 1, 2 or 3.
			modeConfiguration[i] = UnityEngine.Random.Range(1, mode.configFilesPerWave[i] + 1);

			// The last wave gets no trailing separator: with two waves picking 2 and 1 the result
			// is "1_2|2_1".
			if(i == mode.waveCount - 1)
			{
				MasterConfiguration += ((i + 1) + "_" + modeConfiguration[i]);
			}
			else
			{
				MasterConfiguration += ((i + 1) + "_" + modeConfiguration[i] + "|");
			}
		}
		Debug.Log("MasterConfiguration: " + MasterConfiguration);
		Debug.Log("GenerateModeConfigData completed");
	}
#endregion

#region DESERIALIZE_MODE
	private void DeserializeModeData()
	{	
		for(int i = 0; i < mode.waveCount; ++i)
		{
			DeserializeWaveData(i);
		}
		// Frees the wave TextAssets that DeserializeWaveData loaded, since no reference to them is
		// kept.
		Resources.UnloadUnusedAssets();
		Debug.Log("DeserializeModeData completed");
	}
#endregion	

#region DEBUG_PRINT
	/// <summary>
	/// Assumes DeserializeModeData has already filled every entry of waveObjects.
	/// </summary>
	private void DebugLogModeData()
	{
		for(int i = 0; i < waveObjects.Length; ++i)
		{
			for(int j = 0; j < waveObjects[i].Balloons.Length; ++j)
			{
				Debug.Log( "WAVE " + (i + 1) + " | Balloon " + ((j + 1)) + ": " + waveObjects[i].Balloons[j].Print());
			}
		}
		Debug.Log("DebugLogModeData completed");
	}
#endregion

#region CREATE_MODE_GAMEOBJECTS
	private void CreateModeGameObjects()
	{
		string waveName 		= string.Empty;
		string balloonName  	= string.Empty;
		SerializableBalloon 	balloon;
		GameObject 				g = null;
		Mode_BalloonPop_Balloon balloonComponent = null;
		// Never reset between waves, so positions keep falling across the whole mode. Two balloons
		// in wave 1 sit at -4 and -8, and the first balloon of wave 2 sits at -12.
		int yOffset	= 0;

		// Sized from the header count while the loop runs over waveObjects.Length; both come from
		// mode.waveCount.
		waves = new Wave[mode.waveCount];

		for(int i = 0; i < waveObjects.Length; ++i)
		{
			waves[i] = new Wave();
			waves[i].balloons = new GameObject[waveObjects[i].Balloons.Length];
			waveName = "wave" + (i + 1);

			for(int j = 0; j < waveObjects[i].Balloons.Length; ++j)
			{
				balloon		= waveObjects[i].Balloons[j];
				balloonName = "balloon" + (j + 1);

				yOffset -= 4;

				// build fruit balloon prefabs based on data provided
				switch (balloon.fruitType)
				{
					case (Mode_BalloonPop_Fruit.Type.Apple):
					{
						g = Instantiate(appleBalloonPrefab) as GameObject;
						// Adds the offset to the position the prefab already has, rather than
						// replacing it.
						g.transform.position += new Vector3(0, yOffset, 0);
						break;
					}

					case (Mode_BalloonPop_Fruit.Type.Banana):
					{
						g = Instantiate(bananaBalloonPrefab) as GameObject;
						g.transform.position += new Vector3(0, yOffset, 0);
						break;
					}

					case (Mode_BalloonPop_Fruit.Type.Cantaloupe):
					{
						g = Instantiate(cantaloupeBalloonPrefab) as GameObject;
						g.transform.position += new Vector3(0, yOffset, 0);
						break;
					}

					case (Mode_BalloonPop_Fruit.Type.Figglecorn):
					{
						g = Instantiate(figglecornBalloonPrefab) as GameObject;
						g.transform.position += new Vector3(0, yOffset, 0);
						break;
					}
					
					case (Mode_BalloonPop_Fruit.Type.Holiday):
					{
						g = Instantiate(holidayBalloonPrefab) as GameObject;
						g.transform.position += new Vector3(0, yOffset, 0);
						break;
					}

					case (Mode_BalloonPop_Fruit.Type.Pineapple):
					{
						g = Instantiate(pineappleBalloonPrefab) as GameObject;
						g.transform.position += new Vector3(0, yOffset, 0);
						break;
					}

					case (Mode_BalloonPop_Fruit.Type.Strawberry):
					{
						g = Instantiate(strawberryBalloonPrefab) as GameObject;
						g.transform.position += new Vector3(0, yOffset, 0);
						break;
					}

					case (Mode_BalloonPop_Fruit.Type.Tomato):
					{
						g = Instantiate(tomatoBalloonPrefab) as GameObject;
						g.transform.position += new Vector3(0, yOffset, 0);
						break;
					}

					default:	
					{ 
						Debug.LogError("Invalid Mode_BalloonPop_Fruit.Type in switch statement. Mode_BalloonPop_Fruit.Type is: " + 
										waveObjects[i].Balloons[j].fruitType);
						break; 
					}
				}

				if(g != null)
				{
					// Gives names such as "wave2_balloon3", using numbers that start at one.
					g.name = waveName + "_" + balloonName; // assign user name to object
					waves[i].balloons[j] = g;

					balloonComponent = g.GetComponent<Mode_BalloonPop_Balloon>();
					if(balloonComponent != null)
					{
						// Copies the wave XML's balloon settings onto the component, skipped when
						// the prefab has no Mode_BalloonPop_Balloon.
						balloonComponent.SetBalloonProperties(balloon.GetBalloonProperties());
					}
				}
			}
		}
		Debug.Log("CreateModeGameObjects completed");
	}
#endregion

#region SET_MEMBER_VARIABLES_AT_RUNTIME ON GAME OBJECTS
	private void SetModeGameObjectsRuntimeData()
	{
		Debug.Log("SetModeGameObjectsRuntimeData completed");
	}
#endregion

#region FINAL_SETUP_DISPATCH_CONFIG_COMPLETE
	private void DispatchModeConfigComplete()
	{
		// Subscribers receive this manager's GameObject rather than the list of waves.
		OnModeConfigurationComplete(new BalloonPopConfigEventArgs(this.gameObject));
		Debug.Log("DispatchModeConfigComplete completed");
	}
#endregion

#region HELPER
	private void DeserializeWaveData(int waveNum)
	{
		// load the corresponding randomly generated wave config .xml file:
		TextAsset xml = Resources.Load("xml/Mode_BalloonPop/wave_" + (waveNum + 1) + "_" + modeConfiguration[waveNum]) as TextAsset;
		StringReader waveXMLReader = new StringReader(xml.text);

		// create and Load SerializableWave object from the loaded wave_XMLReader data:
		waveObjects[waveNum] = new SerializableWave();
		// The returned object replaces the placeholder, so the stored wave is whatever Load
		// produces.
		waveObjects[waveNum] = waveObjects[waveNum].Load(waveXMLReader);

		waveXMLReader.Close();
		xml = null;	// unload the most recent loaded wave config ; will be unloaded by next runtime Resources.UnloadUnusedAssets call anyways
	}
#endregion

}

/// <summary>
/// Carries the GameObject that sent the completion event, in a readonly field.
/// </summary>
public class BalloonPopConfigEventArgs : EventArgs
{
	public readonly GameObject gameobject;
	public BalloonPopConfigEventArgs(GameObject go) 
	{
        gameobject = go;
    }
}

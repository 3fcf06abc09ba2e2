/*
 *      Use to serialize waves, this way we can store all wave configs
 *      in simple xml files with high ease of use and flexibility
 */

using UnityEngine;

using System;
using System.IO;
using System.Xml.Serialization;

public class SerializableWave {
	// 1) list of Balloon configs

	// note that we can only serialize classes without Unity dependencies
	// so no transform or gameObject.  Have to use arrays.
	public SerializableBalloon[] Balloons;

	/// <summary>
	/// Returns a new object and leaves this instance unchanged.
	/// </summary>
	public SerializableWave Load(StringReader xmlData) {
		// XmlSerializer needs public fields and a parameterless constructor, so fields here stay
		// public.
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(SerializableWave));
		return (SerializableWave)xmlSerializer.Deserialize(xmlData);
	}
}

public class BalloonPopHeader {
	// 1) int specifying wave count
	public int waveCount;

	// 2) int array specifying how many config files belong with each wave
	public int[] configFilesPerWave;

	public BalloonPopHeader Load(StringReader xmlData) {
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(BalloonPopHeader));
		return (BalloonPopHeader)xmlSerializer.Deserialize(xmlData);
	}

	/*
	 *	this function is used to help reporting / debugging
	 */
	public string Print() {
		// waveCount is printed as stored and is not checked against the length of
		// configFilesPerWave.
		string tStr = ("\n\n\twaveCount: " + waveCount);
		for (int i = 0; i < configFilesPerWave.Length; i++) {
			tStr += ("\n\tTotal number of Wave " + (i + 1) + " config files: " + configFilesPerWave[i]);
		}
		return tStr;
	}
}

public class SerializableBalloon {

	// 1) Starting position of the Balloon (see mgr_BalloonPop_Config.cs)
	public int startingPosition;

	// 2) Time that it will take to travel the path
	public Single timeOnPath;

	// 3) Time before Balloon is released onto the game path
	public Single timeBeforeRelease;

	// 4) What balloon type is this object: defined by Mode_BalloonPop_Balloon.PathType
	public int balloonPathType;

	// 5) Fruit type of this balloon (see mgr_BalloonPop_Config)
	public Mode_BalloonPop_Fruit.Type fruitType;

	public string Print() {
		string tStr = string.Concat(
			"\n\n\tstartingPosition: ", startingPosition,
			"\n\ttimeOnPath: ", timeOnPath,
			"\n\ttimeBeforeRelease: ", timeBeforeRelease,
			"\n\tballoonPathType: ", balloonPathType,
			"\n\tfruitType: ", fruitType,
			"\n"
			);

		return (tStr);
	}

	public object[] GetBalloonProperties() {
		// Consumers depend on this order. fruitType is not included.
		object[] bArgs = {
			startingPosition,
			timeOnPath,
			timeBeforeRelease,
			balloonPathType
		};

		return (bArgs);
	}
}

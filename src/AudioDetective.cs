/*
 * Debug helper: when A is released, logs the name and clip of each playing AudioSource found once
 * at Start, then pauses the editor.
 */
using UnityEngine;

public class AudioDetective : MonoBehaviour
{
	private AudioSource[] sources;

	void Start()
	{
		sources = FindObjectsOfType<AudioSource>();
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.A))
		{
			foreach (AudioSource source in sources)
			{
				if (source.isPlaying)
				{
					Debug.Log(source.name + " is playing " + source.clip.name);
				}
			}
			Debug.Log("---------------------------");
			Debug.Break();
		}
	}

}

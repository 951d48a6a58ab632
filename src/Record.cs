using UnityEngine;
using Moments;

/// <summary>
/// Records the run as a GIF through the Moments recorder (rec): recording pauses with the game,
/// and Save writes the GIF, with Progress going from 0 to 100 until it is Finished and LastFile
/// names the file.
/// </summary>
public class Record : MonoBehaviour
{
	public Recorder rec;

	public bool IsSaving { get; private set; }

	public float Progress { get; private set; }

	public bool Finished { get; private set; }

	public string LastFile { get; private set; }

	public void StartRecording()
	{
		rec.Record();
	}

	public void PauseRecording()
	{
		rec.Pause();
	}

	public void Save()
	{
		IsSaving = true;
		Finished = false;
		Progress = 0f;
		rec.OnFileSaveProgress = OnFileSaveProgress;
		rec.OnFileSaved = OnFileSaved;
		rec.Save();
	}

	void OnFileSaveProgress(int id, float percent)
	{
		// The recorder reports 0 to 1.
		Progress = percent * 100f;
	}

	void OnFileSaved(int id, string filepath)
	{
		LastFile = filepath;
		Progress = 100f;
		IsSaving = false;
		Finished = true;
		Logger.Log("Saved replay: " + filepath);
	}
}

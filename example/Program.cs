// Plays Unity's part for the game, and no more: builds the scene's objects, calls Start, then
// Update and OnGUI each frame, delivers mouse clicks and prints what is on screen. Commands on
// standard input, one a line: "click X Y" (mouse position, origin bottom left) and "wait S".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class ExampleHost
{
	public List<GameObject> sceneObjectList = new List<GameObject>();
	public GameObject[] soundList = new GameObject[7];
	GameObject unitDisplayObject;
	
	/// <summary>
	/// Builds the scene, starts it and runs the first frame, in which loading reaches the title.
	/// </summary>
	public ExampleHost()
	{
		Screen.width = 540;
		Screen.height = 960;
		
		// Blank placeholder prefabs: the highlight is "*", the pieces carry their side and level.
		unitDisplayObject = new GameObject("UnitDisplayManager");
		UnitDisplayManager unitDisplay = unitDisplayObject.AddComponent<UnitDisplayManager>();
		unitDisplay.shineCellPrefab = new GameObject("*");
		for (int i = 0; i < 4; i++)
		{
			unitDisplay.chessRedPrefab[i] = new GameObject("r" + i);
			unitDisplay.chessBlackPrefab[i] = new GameObject("b" + i);
		}
		GameObject soundObject = new GameObject("SoundManager");
		for (int i = 1; i <= 7; i++)
		{
			soundList[i - 1] = new GameObject("sound" + i);
			soundList[i - 1].AddComponent<AudioSource>();
		}
		soundObject.AddComponent<SoundManager>().soundList = soundList;
		GameObject guiObject = new GameObject("GUIManager");
		guiObject.AddComponent<GUIManager>();
		sceneObjectList.AddRange(new GameObject[] { unitDisplayObject, soundObject, guiObject });
		
		foreach (GameObject sceneObject in sceneObjectList)
		{
			sceneObject.SendMessage("Start");
		}
		Frame(false, 0, 0);
	}
	
	// One 0.1 s frame: Update on each object, then OnGUI.
	void Frame(bool mouseUp, float x, float y)
	{
		Time.deltaTime = 0.1F;
		Input.mouseButtonUp = mouseUp;
		Input.mousePosition = new Vector3(x, y, 0);
		foreach (GameObject sceneObject in sceneObjectList)
		{
			sceneObject.SendMessage("Update");
		}
		GUI.drawnList.Clear();
		foreach (GameObject sceneObject in sceneObjectList)
		{
			sceneObject.SendMessage("OnGUI");
		}
	}
	
	/// <summary>
	/// The mouse button released at (x, y), origin bottom left, then one frame without input.
	/// </summary>
	public void Click(float x, float y)
	{
		Frame(true, x, y);
		Frame(false, x, y);
	}
	
	public void Wait(float seconds)
	{
		int frames = Mathf.RoundToInt(seconds * 10);
		for (int i = 0; i < frames; i++)
		{
			Frame(false, Input.mousePosition.x, Input.mousePosition.y);
		}
	}
	
	/// <summary>
	/// Board cell (col, row) at [col - 1, row - 1]: the name of the piece on it, ".." for none, then
	/// "*" when highlighted.
	/// </summary>
	public string[,] Board()
	{
		string[,] pieceNames = new string[8, 8];
		string[,] marks = new string[8, 8];
		foreach (Transform child in unitDisplayObject.transform)
		{
			// Off-board objects are parked 10 to the left.
			if (child.localPosition.x > -3)
			{
				int col = Mathf.RoundToInt((child.localPosition.x + 2.24F) / 0.64F);
				int row = Mathf.RoundToInt((child.localPosition.y + 2.24F) / 0.64F);
				if (child.gameObject.name == "*")
				{
					marks[col, row] = "*";
				}
				else
				{
					pieceNames[col, row] = child.gameObject.name;
				}
			}
		}
		string[,] cells = new string[8, 8];
		for (int col = 0; col < 8; col++)
		{
			for (int row = 0; row < 8; row++)
			{
				cells[col, row] = (pieceNames[col, row] ?? "..") + marks[col, row];
			}
		}
		return cells;
	}
	
	public string ScreenText()
	{
		StringBuilder text = new StringBuilder();
		string[,] cells = Board();
		for (int row = 8; row >= 1; row--)
		{
			string line = row.ToString();
			for (int col = 1; col <= 8; col++)
			{
				line += " " + cells[col - 1, row - 1].PadRight(3);
			}
			text.AppendLine(line.TrimEnd());
		}
		text.AppendLine("  1   2   3   4   5   6   7   8");
		foreach (GUIItem item in GUI.drawnList)
		{
			if (item.isButton)
			{
				// The X Y that clicks it: the rect's centre, counted from the bottom.
				text.AppendLine("button " + item.text + " [click " + Mathf.RoundToInt(item.position.x + item.position.width / 2) + " " + Mathf.RoundToInt(Screen.height - item.position.y - item.position.height / 2) + "]");
			}
			else
			{
				text.AppendLine("label (" + Mathf.RoundToInt(item.position.x) + ", " + Mathf.RoundToInt(item.position.y) + ") " + item.text.Replace("\n", " "));
			}
		}
		return text.ToString();
	}
}

public class Program
{
	static void Main()
	{
		ExampleHost host = new ExampleHost();
		Console.Write(host.ScreenText());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x, y;
			if (words.Length == 3 && words[0] == "click"
				&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				host.Click(x, y);
			}
			else if (words.Length == 2 && words[0] == "wait"
				&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			{
				host.Wait(x);
			}
			else
			{
				Console.WriteLine("usage: click X Y | wait S");
				continue;
			}
			Console.Write(host.ScreenText());
		}
	}
}

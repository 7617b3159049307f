/*
 * Runs the level editor's save, load and play cycle. The edited level is written as XML to a file
 * under persistentDataPath named by LevelID, and Start reopens the level whose ID was last stored
 * under the PlayerPrefs key "levelToLoadInEditor". PlayLevel saves the file, swaps editor objects
 * for play objects and points levelReader at that file. StopPlay destroys what play mode spawned
 * and hands control back to the editor. Upload and exit both save first, so the file on disk
 * always matches the scene that was last edited.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class LevelCreator : MonoBehaviour
{
	public Collider touchCollider;

	public Camera cam;

	public GameObject background;

	public GameObject[] backgroundPrefabs;

	private CreatorState activeState;

	public GameManagerGrid manager;

	public GameObject toolselection;

	/// <summary>
	/// Objects switched on by PlayLevel and off by StopPlay; disableInPlayMode gets the opposite
	/// treatment.
	/// </summary>
	public GameObject[] disableInEditorMode;

	public GameObject[] disableInPlayMode;

	/// <summary>
	/// Stem of the save file name; it comes from PlayerPrefs in Start, or from a fresh GUID in
	/// CreateNew.
	/// </summary>
	public string LevelID;

	public string levelName;

	public LevelRead levelReader;

	public LevelRead levelReaderToEditor;

	public GameObject btnPlay;

	public GameObject btnStop;

	public UILabel nameLabel;

	public UILabel authorLabel;

	/// <summary>
	/// Starts empty, so Start puts an empty string in authorLabel when nothing sets the field
	/// first.
	/// </summary>
	public string authorName = string.Empty;

	/// <summary>
	/// Forwards to the CommandHistory on this same GameObject, so the undo stack lives beside the
	/// creator.
	/// </summary>
	public void StoreCommand(Cmd cmd)
	{
		base.GetComponent<CommandHistory>().StoreCommand(cmd);
	}

	public void CloseSettingsClicked()
	{
		this.manager.settingsUI.SetActiveRecursively(false);
	}

	/// <summary>
	/// Saves the edited scene and runs it with the loaded copy. The file must be written before
	/// levelReader is told its name, because play mode is built from the file and not from the
	/// editor objects.
	/// </summary>
	public void PlayLevel()
	{
		this.manager.StoreStuff();
		this.manager.settingsUI.SetActiveRecursively(false);
		// The editor keeps time frozen at 0 (see Start and StopPlay), so physics must be resumed
		// before play.
		Time.timeScale = 1f;
		foreach (GameObject gameObject in this.disableInPlayMode)
		{
			gameObject.SetActiveRecursively(false);
		}
		foreach (GameObject gameObject in this.disableInEditorMode)
		{
			gameObject.SetActiveRecursively(true);
		}
		// Ends whatever editing state is open before the scene is serialised and the editor
		// objects are hidden.
		this.manager.EndActiveState();
		PlayerPrefs.SetString("levelToLoadInEditor", this.LevelID);
		this.WriteLevel(this.GetFilename());
		this.manager.editorObjects.SetActiveRecursively(false);
		this.manager.playModeObjects.SetActiveRecursively(true);
		this.levelReader.Clear();
		this.levelReader.factor = 1f;
		this.levelReader.loadFromFile = true;
		// loadAsEditable is false here, while ReadLevel sets it true; this is what separates a
		// playable load from an editable one.
		this.levelReader.loadAsEditable = false;
		this.levelReader.levelFilename = this.GetFilename();
		this.levelReader.reverse = false;
		this.levelReader.normalizeNode = false;
		// Only raises the reader's loadLevel flag; unlike ReadLevel, this does not call LoadLevel
		// directly.
		this.levelReader.loadLevel = true;
		NGUITools.SetActive(this.btnStop, true);
		NGUITools.SetActive(this.btnPlay, false);
		// Disables the grid manager, so its Update does not run while the level is being played.
		this.manager.enabled = false;
	}

	/// <summary>
	/// Returns from play mode to the editor and refreezes time. The editor objects were only hidden
	/// by PlayLevel, never destroyed, so reactivating them restores the exact pre-play layout.
	/// </summary>
	public void StopPlay()
	{
		Time.timeScale = 0f;
		foreach (GameObject gameObject in this.disableInPlayMode)
		{
			gameObject.SetActiveRecursively(true);
		}
		foreach (GameObject gameObject in this.disableInEditorMode)
		{
			gameObject.SetActiveRecursively(false);
		}
		this.levelReader.Clear();
		// Destroys each direct child of playModeObjects unless it carries a GameManager or a
		// UIAnchor, so those persistent pieces survive repeated play sessions. Destroy takes
		// effect after the current frame, so the loop over children is not disturbed.
		foreach (Transform transform in this.manager.playModeObjects.transform)
		{
			if (transform.gameObject.GetComponent(typeof(GameManager)) == null && transform.gameObject.GetComponent(typeof(UIAnchor)) == null)
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
		}
		this.manager.editorObjects.SetActiveRecursively(true);
		this.manager.playModeObjects.SetActiveRecursively(false);
		NGUITools.SetActive(this.btnStop, false);
		NGUITools.SetActive(this.btnPlay, true);
		this.manager.enabled = true;
	}

	public void NewLevel()
	{
	}

	/// <summary>
	/// Saves before leaving, so returning to the editor later reopens this level through Start.
	/// </summary>
	public void ExitClicked()
	{
		this.WriteLevel(this.GetFilename());
		Application.LoadLevel("mainmenu");
	}

	public void SettingsClicked()
	{
		this.manager.settingsUI.SetActiveRecursively(true);
	}

	public void UploadClicked()
	{
		this.manager.settingsUI.SetActiveRecursively(false);
		this.UploadLevel();
	}

	/// <summary>
	/// In the full version, reads the freshly written file back in full and hands the text to a new
	/// LevelClient component on this GameObject. Otherwise it records "lastScene" and moves to the
	/// purchase scene.
	/// </summary>
	public void UploadLevel()
	{
		Debug.Break();
		this.WriteLevel(this.GetFilename());
		if (EntryPoint.fullversion)
		{
			using (StreamReader streamReader = new StreamReader(this.GetFilename()))
			{
				string levelData = streamReader.ReadToEnd();
				LevelClient levelClient = base.gameObject.AddComponent(typeof(LevelClient)) as LevelClient;
				levelClient.levelCreator = this;
				levelClient.levelData = levelData;
			}
		}
		else
		{
			PlayerPrefs.SetString("lastScene", "LevelCreator");
			Application.LoadLevel("InAppGooglePlay");
		}
	}

	/// <summary>
	/// Serialises the editor scene as a level element holding name, author, a fixed limit of 70 and
	/// an objects list. The list holds cannons first, then tools, walls, nodes and sticks. It also
	/// stores LevelID in PlayerPrefs, so the saved level is the one Start reopens.
	/// </summary>
	public void WriteLevel(string f)
	{
		Debug.Log("Writing " + f);
		PlayerPrefs.SetString("levelToLoadInEditor", this.LevelID);
		// Names are taken from the UI labels at save time, so edits typed into the labels are what
		// gets written.
		this.levelName = this.nameLabel.text;
		this.authorName = this.authorLabel.text;
		using (XmlTextWriter xmlTextWriter = new XmlTextWriter(f, System.Text.Encoding.Default))
		{
			xmlTextWriter.WriteStartDocument();
			xmlTextWriter.WriteStartElement("level");
			xmlTextWriter.WriteElementString("name", this.levelName);
			xmlTextWriter.WriteElementString("author", this.authorName);
			xmlTextWriter.WriteElementString("limit", "70");
			xmlTextWriter.WriteStartElement("objects");
			foreach (CannonObject cannonObject in this.manager.editorObjects.GetComponentsInChildren<CannonObject>())
			{
				xmlTextWriter.WriteStartElement("object");
				xmlTextWriter.WriteElementString("type", "cannon");
				xmlTextWriter.WriteElementString("feature", cannonObject.type);
				xmlTextWriter.WriteElementString("count", cannonObject.GetCount().ToString());
				xmlTextWriter.WriteElementString("x", cannonObject.cannon.transform.position.x.ToString());
				xmlTextWriter.WriteElementString("y", cannonObject.cannon.transform.position.y.ToString());
				xmlTextWriter.WriteEndElement();
			}
			// Only tools with a count above zero are written; a tool at zero is left out of the
			// file entirely.
			foreach (ToolInfo toolInfo in this.toolselection.GetComponentsInChildren(typeof(ToolInfo)))
			{
				if (toolInfo.count > 0)
				{
					xmlTextWriter.WriteStartElement("object");
					xmlTextWriter.WriteElementString("type", "tool");
					xmlTextWriter.WriteElementString("toolType", toolInfo.tooltype);
					xmlTextWriter.WriteElementString("feature", toolInfo.feature);
					xmlTextWriter.WriteElementString("count", toolInfo.count.ToString());
					xmlTextWriter.WriteEndElement();
				}
			}
			UnityEngine.Object[] walls = UnityEngine.Object.FindObjectsOfType(typeof(WallBlock));
			Debug.Log(walls.Length + " walls");
			foreach (WallBlock wallBlock in walls)
			{
				xmlTextWriter.WriteStartElement("object");
				xmlTextWriter.WriteElementString("type", "wall");
				xmlTextWriter.WriteElementString("x1", wallBlock.fromPos.x.ToString());
				xmlTextWriter.WriteElementString("y1", wallBlock.fromPos.y.ToString());
				xmlTextWriter.WriteElementString("x2", wallBlock.toPos.x.ToString());
				xmlTextWriter.WriteElementString("y2", wallBlock.toPos.y.ToString());
				xmlTextWriter.WriteEndElement();
			}
			// Only nodes that are ends of a stick with two distinct, non-null nodes are collected,
			// so a node with no stick is not saved. FindObjectsOfType only returns active objects.
			List<Node> nodes = new List<Node>();
			foreach (Stick stick in UnityEngine.Object.FindObjectsOfType(typeof(Stick)))
			{
				if (stick.node1 != null && stick.node2 != null && stick.node1 != stick.node2)
				{
					if (!nodes.Contains(stick.node1))
					{
						nodes.Add(stick.node1);
					}
					if (!nodes.Contains(stick.node2))
					{
						nodes.Add(stick.node2);
					}
				}
			}
			UnityEngine.Object[] groups = UnityEngine.Object.FindObjectsOfType(typeof(GroupedObject));
			Debug.Log("GO " + groups.Length);
			// Renumbers each collected node 0..n-1 in collection order, overwriting node.id, and
			// sticks below refer to these ids. For example, sticks A-B then B-C give A=0, B=1 and
			// C=2, and the second stick writes fromId 1, toId 2. Nodes must therefore be written
			// before sticks.
			for (int i = 0; i < nodes.Count; i++)
			{
				Node node = nodes[i];
				node.id = i;
				xmlTextWriter.WriteStartElement("object");
				xmlTextWriter.WriteElementString("type", "node");
				string nodeType = node.type.ToString().ToLower();
				xmlTextWriter.WriteElementString("nodeType", nodeType);
				xmlTextWriter.WriteElementString("id", node.id.ToString());
				xmlTextWriter.WriteElementString("x", node.transform.position.x.ToString());
				xmlTextWriter.WriteElementString("y", node.transform.position.y.ToString());
				xmlTextWriter.WriteEndElement();
			}
			// A stick from manager.sticks is written only if it is active and both of its ends
			// were numbered above; anything else would point to an id that is not in the file.
			foreach (Stick stick in this.manager.sticks)
			{
				if (stick.gameObject.active && nodes.Contains(stick.node1) && nodes.Contains(stick.node2) && stick.node1 != stick.node2)
				{
					xmlTextWriter.WriteStartElement("object");
					xmlTextWriter.WriteElementString("type", "stick");
					xmlTextWriter.WriteElementString("fromId", stick.node1.id.ToString());
					xmlTextWriter.WriteElementString("toId", stick.node2.id.ToString());
					// The material defaults to "wood"; only Iron and Stone map to other names.
					string material = "wood";
					if (stick.stickMaterial == StickMaterial.Iron)
					{
						material = "iron";
					}
					if (stick.stickMaterial == StickMaterial.Stone)
					{
						material = "stone";
					}
					xmlTextWriter.WriteElementString("stickMaterial", material);
					xmlTextWriter.WriteEndElement();
				}
			}
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndDocument();
		}
	}

	/// <summary>
	/// Loads the file named by the current LevelID into the editor. It calls LoadLevel
	/// synchronously and then clears the flag so the reader does not load the file a second time.
	/// RestoreStuff runs only after the objects exist.
	/// </summary>
	public void ReadLevel(string f)
	{
		this.levelReaderToEditor.Clear();
		this.levelReaderToEditor.factor = 1f;
		this.levelReaderToEditor.loadFromFile = true;
		this.levelReaderToEditor.loadAsEditable = true;
		this.levelReaderToEditor.levelFilename = this.GetFilename();
		this.levelReaderToEditor.reverse = false;
		this.levelReaderToEditor.normalizeNode = false;
		this.levelReaderToEditor.LoadLevel();
		this.levelReaderToEditor.loadLevel = false;
		this.manager.RestoreStuff();
	}

	/// <summary>
	/// A new GUID gives a new save file name, so a new level never overwrites an existing one.
	/// </summary>
	public void CreateNew()
	{
		this.LevelID = Guid.NewGuid().ToString();
	}

	/// <summary>
	/// For example, an ID "abc" gives persistentDataPath + "/abc.xml".
	/// </summary>
	private string GetFilename()
	{
		return Application.persistentDataPath + "/" + this.LevelID + ".xml";
	}

	private void Start()
	{
		bool loaded = false;
		string levelID = string.Empty;
		if (PlayerPrefs.HasKey("levelToLoadInEditor"))
		{
			levelID = PlayerPrefs.GetString("levelToLoadInEditor");
		}
		// The manager must be assigned before ReadLevel, which calls manager.RestoreStuff.
		this.manager = base.GetComponent<GameManagerGrid>();
		if (!string.IsNullOrEmpty(levelID))
		{
			this.LevelID = levelID;
			string filename = this.GetFilename();
			Debug.Log("FILENAME " + filename);
			if (File.Exists(filename))
			{
				this.ReadLevel(filename);
				loaded = true;
			}
		}
		// A missing key, an empty ID or a missing file all lead to a new level with a fresh ID.
		if (!loaded)
		{
			this.CreateNew();
		}
		NGUITools.SetActive(this.btnStop, false);
		NGUITools.SetActive(this.btnPlay, true);
		// The editor runs with time frozen; only PlayLevel sets it back to 1.
		Time.timeScale = 0f;
		this.nameLabel.text = this.levelName;
		this.authorLabel.text = this.authorName;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Projects a screen point onto touchCollider alone. When the ray misses, it returns
	/// Vector3.zero, which cannot be told apart from a real hit at the origin.
	/// </summary>
	public Vector3 GetMousePosition(Vector3 screenPt)
	{
		Ray ray = this.cam.ScreenPointToRay(screenPt);
		RaycastHit hitInfo;
		if (this.touchCollider.Raycast(ray, out hitInfo, float.PositiveInfinity))
		{
			return hitInfo.point;
		}
		return Vector3.zero;
	}
}

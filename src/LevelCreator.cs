using System;
using System.Collections;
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

	public GameObject[] disableInEditorMode;

	public GameObject[] disableInPlayMode;

	public string LevelID;

	public string levelName;

	public LevelRead levelReader;

	public LevelRead levelReaderToEditor;

	public GameObject btnPlay;

	public GameObject btnStop;

	public UILabel nameLabel;

	public UILabel authorLabel;

	public string authorName = string.Empty;

	public void StoreCommand(Cmd cmd)
	{
		CommandHistory component = base.GetComponent<CommandHistory>();
		component.StoreCommand(cmd);
	}

	public void CloseSettingsClicked()
	{
		this.manager.settingsUI.SetActiveRecursively(false);
	}

	public void PlayLevel()
	{
		this.manager.StoreStuff();
		this.manager.settingsUI.SetActiveRecursively(false);
		Time.timeScale = 1f;
		GameObject[] array = this.disableInPlayMode;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActiveRecursively(false);
		}
		GameObject[] array2 = this.disableInEditorMode;
		foreach (GameObject gameObject2 in array2)
		{
			gameObject2.SetActiveRecursively(true);
		}
		this.manager.EndActiveState();
		PlayerPrefs.SetString("levelToLoadInEditor", this.LevelID);
		this.WriteLevel(this.GetFilename());
		this.manager.editorObjects.SetActiveRecursively(false);
		this.manager.playModeObjects.SetActiveRecursively(true);
		this.levelReader.Clear();
		this.levelReader.factor = 1f;
		this.levelReader.loadFromFile = true;
		this.levelReader.loadAsEditable = false;
		this.levelReader.levelFilename = this.GetFilename();
		this.levelReader.reverse = false;
		this.levelReader.normalizeNode = false;
		this.levelReader.loadLevel = true;
		NGUITools.SetActive(this.btnStop, true);
		NGUITools.SetActive(this.btnPlay, false);
		this.manager.enabled = false;
	}

	public void StopPlay()
	{
		Time.timeScale = 0f;
		GameObject[] array = this.disableInPlayMode;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActiveRecursively(true);
		}
		GameObject[] array2 = this.disableInEditorMode;
		foreach (GameObject gameObject2 in array2)
		{
			gameObject2.SetActiveRecursively(false);
		}
		this.levelReader.Clear();
		IEnumerator enumerator = this.manager.playModeObjects.transform.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				Transform transform = (Transform)enumerator.Current;
				if (!(transform.gameObject.GetComponent(typeof(GameManager)) != null) && !(transform.gameObject.GetComponent(typeof(UIAnchor)) != null))
				{
					UnityEngine.Object.Destroy(transform.gameObject);
				}
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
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

	public void WriteLevel(string f)
	{
		Debug.Log("Writing " + f);
		PlayerPrefs.SetString("levelToLoadInEditor", this.LevelID);
		this.levelName = this.nameLabel.text;
		this.authorName = this.authorLabel.text;
		using (XmlTextWriter xmlTextWriter = new XmlTextWriter(f, global::System.Text.Encoding.Default))
		{
			xmlTextWriter.WriteStartDocument();
			xmlTextWriter.WriteStartElement("level");
			xmlTextWriter.WriteElementString("name", this.levelName);
			xmlTextWriter.WriteElementString("author", this.authorName);
			xmlTextWriter.WriteElementString("limit", "70");
			xmlTextWriter.WriteStartElement("objects");
			CannonObject[] componentsInChildren = this.manager.editorObjects.GetComponentsInChildren<CannonObject>();
			foreach (CannonObject cannonObject in componentsInChildren)
			{
				xmlTextWriter.WriteStartElement("object");
				xmlTextWriter.WriteElementString("type", "cannon");
				xmlTextWriter.WriteElementString("feature", cannonObject.type);
				xmlTextWriter.WriteElementString("count", cannonObject.GetCount().ToString());
				xmlTextWriter.WriteElementString("x", cannonObject.cannon.transform.position.x.ToString());
				xmlTextWriter.WriteElementString("y", cannonObject.cannon.transform.position.y.ToString());
				xmlTextWriter.WriteEndElement();
			}
			Component[] componentsInChildren2 = this.toolselection.GetComponentsInChildren(typeof(ToolInfo));
			for (int i = 0; i < componentsInChildren2.Length; i++)
			{
				ToolInfo toolInfo = componentsInChildren2[i] as ToolInfo;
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
			UnityEngine.Object[] array = UnityEngine.Object.FindObjectsOfType(typeof(WallBlock));
			Debug.Log(array.Length + " walls");
			for (int j = 0; j < array.Length; j++)
			{
				WallBlock wallBlock = array[j] as WallBlock;
				xmlTextWriter.WriteStartElement("object");
				xmlTextWriter.WriteElementString("type", "wall");
				xmlTextWriter.WriteElementString("x1", wallBlock.fromPos.x.ToString());
				xmlTextWriter.WriteElementString("y1", wallBlock.fromPos.y.ToString());
				xmlTextWriter.WriteElementString("x2", wallBlock.toPos.x.ToString());
				xmlTextWriter.WriteElementString("y2", wallBlock.toPos.y.ToString());
				xmlTextWriter.WriteEndElement();
			}
			List<Node> list = new List<Node>();
			UnityEngine.Object[] array2 = UnityEngine.Object.FindObjectsOfType(typeof(Stick));
			UnityEngine.Object[] array3 = array2;
			foreach (UnityEngine.Object obj in array3)
			{
				Stick stick = obj as Stick;
				if (!(stick.node1 == null) && !(stick.node2 == null) && !(stick.node1 == stick.node2))
				{
					if (!list.Contains(stick.node1))
					{
						list.Add(stick.node1);
					}
					if (!list.Contains(stick.node2))
					{
						list.Add(stick.node2);
					}
				}
			}
			UnityEngine.Object[] array4 = UnityEngine.Object.FindObjectsOfType(typeof(GroupedObject));
			Debug.Log("GO " + array4.Length);
			for (int l = 0; l < list.Count; l++)
			{
				Node node = list[l];
				node.id = l;
				xmlTextWriter.WriteStartElement("object");
				xmlTextWriter.WriteElementString("type", "node");
				string text = node.type.ToString().ToLower();
				xmlTextWriter.WriteElementString("nodeType", text);
				xmlTextWriter.WriteElementString("id", node.id.ToString());
				xmlTextWriter.WriteElementString("x", node.transform.position.x.ToString());
				xmlTextWriter.WriteElementString("y", node.transform.position.y.ToString());
				xmlTextWriter.WriteEndElement();
			}
			List<Stick> sticks = this.manager.sticks;
			foreach (Stick stick2 in sticks)
			{
				if (stick2.gameObject.active && list.Contains(stick2.node1) && list.Contains(stick2.node2) && !(stick2.node1 == stick2.node2))
				{
					xmlTextWriter.WriteStartElement("object");
					xmlTextWriter.WriteElementString("type", "stick");
					xmlTextWriter.WriteElementString("fromId", stick2.node1.id.ToString());
					xmlTextWriter.WriteElementString("toId", stick2.node2.id.ToString());
					string text2 = "wood";
					if (stick2.stickMaterial == StickMaterial.Iron)
					{
						text2 = "iron";
					}
					if (stick2.stickMaterial == StickMaterial.Stone)
					{
						text2 = "stone";
					}
					xmlTextWriter.WriteElementString("stickMaterial", text2);
					xmlTextWriter.WriteEndElement();
				}
			}
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndDocument();
		}
	}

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

	public void CreateNew()
	{
		this.LevelID = Guid.NewGuid().ToString();
	}

	private string GetFilename()
	{
		return Application.persistentDataPath + "/" + this.LevelID + ".xml";
	}

	private void Start()
	{
		bool flag = false;
		string text = string.Empty;
		if (PlayerPrefs.HasKey("levelToLoadInEditor"))
		{
			text = PlayerPrefs.GetString("levelToLoadInEditor");
		}
		this.manager = base.GetComponent<GameManagerGrid>();
		if (!string.IsNullOrEmpty(text))
		{
			this.LevelID = text;
			string filename = this.GetFilename();
			Debug.Log("FILENAME " + filename);
			if (File.Exists(filename))
			{
				this.ReadLevel(filename);
				flag = true;
			}
		}
		if (!flag)
		{
			this.CreateNew();
		}
		NGUITools.SetActive(this.btnStop, false);
		NGUITools.SetActive(this.btnPlay, true);
		Time.timeScale = 0f;
		this.nameLabel.text = this.levelName;
		this.authorLabel.text = this.authorName;
	}

	private void Update()
	{
	}

	public Vector3 GetMousePosition(Vector3 screenPt)
	{
		Ray ray = this.cam.ScreenPointToRay(screenPt);
		RaycastHit hitInfo;
		if (this.touchCollider.Raycast(ray, out hitInfo, float.PositiveInfinity))
		{
			return new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
		}
		return Vector3.zero;
	}
}

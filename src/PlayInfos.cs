/*
 * Keeps per-level results (score, time, star thresholds and a loose key/value bag) and saves them
 * as XML in the app's persistent data folder. PlayInfos is a singleton created on demand: the
 * Instance getter makes a GameObject, adds the component and loads the file once per run.
 * OnDisable writes the list back. PlayInfoStored and WritableData each read their own element and
 * write only children inside an element the caller opens, so the file is nested as ps, p, then
 * fields and data with dataitem entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using System.Text;

public class PlayInfoStored
{
    public string levelId = string.Empty;

    public float score;
    public float time;
    public float starLimit1;
    public float starLimit2;

    public WritableData data = new WritableData();

    public PlayInfoStored()
    {

    }
    /// <summary>
    /// Star count from score: 1 by default, 2 at or above starLimit1, 3 at or above starLimit2.
    /// Example: limits 100 and 200 with score 150 gives 2, score 250 gives 3. The checks are
    /// independent, so with starLimit2 below starLimit1 a score between them still yields 3.
    /// </summary>
    public int GetStarCount()
    {
        int retval = 1;
        if (score >= starLimit1)
        {
            retval = 2;
        }
        if (score >= starLimit2)
        {
            retval = 3;
        }
        return retval;
    }

    /// <summary>
    /// Expects levelId, score, starLimit1, starLimit2 and time child elements, and a missing one
    /// throws; the data element is optional.
    /// </summary>
    public void Read(XmlNode n)
    {
        this.levelId = n.SelectSingleNode("levelId").InnerText;
        this.score = float.Parse(n.SelectSingleNode("score").InnerText);
        this.starLimit1 = float.Parse(n.SelectSingleNode("starLimit1").InnerText);
        this.starLimit2 = float.Parse(n.SelectSingleNode("starLimit2").InnerText);
        this.time = float.Parse(n.SelectSingleNode("time").InnerText);

        XmlNode dataNode = n.SelectSingleNode("data");

        if (dataNode != null)
        {
            data.Read(dataNode);
        }
    }
    /// <summary>
    /// Writes child elements only; the caller opens and closes the surrounding p element.
    /// </summary>
    public void Write(XmlWriter w)
    {
        w.WriteElementString("levelId", levelId);
        w.WriteElementString("score", score.ToString());
        w.WriteElementString("starLimit1", starLimit1.ToString());
        w.WriteElementString("starLimit2", starLimit2.ToString());
        w.WriteElementString("time", time.ToString());
        w.WriteStartElement("data");
        data.Write(w);
        w.WriteEndElement();
    }
}

public class WritableData
{
    /// <summary>
    /// Holds values of any type, but values restored from XML are strings.
    /// </summary>
    public Hashtable data = new Hashtable();
    public WritableData()
    {
    }

    /// <summary>
    /// Each entry becomes a dataitem with key, val and a datatype name. Values are looked up by the
    /// key's string form, so an entry is found when its key is a string, as SetData keys are. A
    /// null value throws at GetType.
    /// </summary>
    public void Write(XmlWriter w)
    {
        foreach (object key in data.Keys)
        {
            w.WriteStartElement("dataitem");
            string keystring = key.ToString();
            string typestring = data[keystring].GetType().ToString();

            w.WriteElementString("key", keystring);
            w.WriteElementString("val", data[keystring].ToString());
            w.WriteElementString("datatype", typestring);
            w.WriteEndElement();
        }
    }

    /// <summary>
    /// Only key and val are read and datatype is ignored, so every restored value is a string,
    /// which GetIntData parses back. Keys already present are overwritten; the table is not cleared
    /// first.
    /// </summary>
    public virtual void Read(XmlNode n)
    {
        XmlNodeList nl = n.SelectNodes("dataitem");
        for (int i = 0; i < nl.Count; i++)
        {
            XmlNode node = nl[i];
            string key = node.SelectSingleNode("key").InnerText;
            string val = node.SelectSingleNode("val").InnerText;
            SetData(key, val);
        }
    }
    /// <summary>
    /// False both for a missing key and for a key mapped to null.
    /// </summary>
    public bool ContainsData(string key)
    {
        bool retval = false;
        if (data.ContainsKey(key) && data[key] != null)
        {
            retval = true;
        }
        return retval;

    }

    public void SetData(string key, object val)
    {
        this.data[key] = val;
    }
    /// <summary>
    /// The Hashtable indexer yields null for a missing key, so GetStringData and GetIntData throw
    /// on one.
    /// </summary>
    public object GetData(string key)
    {
        object retval = this.data[key];
        return retval;
    }
    public int GetIntData(string key)
    {
        int retval = int.Parse(GetStringData(key));
        return retval;
    }
    public string GetStringData(string key)
    {
        string retval = GetData(key).ToString();
        return retval;
    }
}

public class PlayInfos : MonoBehaviour
{

    private static PlayInfos instance;
    string filename = string.Empty;

    /// <summary>
    /// Static, so the list outlives any single component; LoadData replaces it.
    /// </summary>
    public static List<PlayInfoStored> storedPlayInfos = null;

    void Awake()
    {
        filename = Application.persistentDataPath + "/playinfos.xml";
    }

    public static PlayInfos Instance
    {
        get
        {
            if (!instance)
            {
                GameObject obj = new GameObject("       PlayInfos");

                // AddComponent runs Awake at once, so filename is set before LoadData uses it.
                instance = (PlayInfos)obj.AddComponent(typeof(PlayInfos));
                if (!dataLoaded)
                {
                    instance.LoadData();
                }

            }
            return instance;
        }
    }
    /// <summary>
    /// Static, so the file is loaded once per run even when the instance is recreated after
    /// OnDisable cleared it.
    /// </summary>
    static bool dataLoaded = false;

    /// <summary>
    /// Saves when the registered instance is disabled or destroyed, then drops the reference so the
    /// next Instance access builds a new object.
    /// </summary>
    public void OnDisable()
    {
        if (instance != null)
        {
            WritePlayinfos();
        }
        instance = null;
    }


    void LoadData()
    {
        storedPlayInfos = new List<PlayInfoStored>();
        Debug.Log("playinfos file " + filename);
        // With no file yet, writes an empty ps document so one exists on the next load.
        if (System.IO.File.Exists(filename))
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filename);

            XmlNodeList nl = doc.DocumentElement.SelectNodes("p");
            for (int i = 0; i < nl.Count; i++)
            {
                PlayInfoStored p = new PlayInfoStored();
                p.Read(nl[i]);
                storedPlayInfos.Add(p);

            }
        }
        else
        {
            WritePlayinfos();
        }

        dataLoaded = true;
    }
    // Use this for initialization
    void Start()
    {

    }

    public PlayInfoStored GetPlayInfo(string levelId)
    {
        foreach (PlayInfoStored p in storedPlayInfos)
        {
            if (p.levelId == levelId)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds a blank record for a new level; it sits in the list but reaches disk only when
    /// WritePlayinfos runs.
    /// </summary>
    public PlayInfoStored GetOrCreatePlayInfo(string levelId)
    {
        PlayInfoStored p = GetPlayInfo(levelId);
        if (p == null)
        {
            p = new PlayInfoStored();
            storedPlayInfos.Add(p);
        }
        p.levelId = levelId;
        return p;
    }

    /// <summary>
    /// Copies a level's results from the game manager, mapping star2limit and star3limit to
    /// starLimit1 and starLimit2. Nothing is written to disk here.
    /// </summary>
    public PlayInfoStored SetPlayInfo(GameManager gameManager)
    {
        
        PlayInfoStored thisPlayInfoStored = GetPlayInfo(gameManager.levelName);
        if (thisPlayInfoStored == null)
        {
            thisPlayInfoStored = new PlayInfoStored();
            storedPlayInfos.Add(thisPlayInfoStored);
        }
        thisPlayInfoStored.levelId = gameManager.levelName;
        thisPlayInfoStored.score = gameManager.score;
        thisPlayInfoStored.starLimit1 = gameManager.star2limit;
        thisPlayInfoStored.starLimit2 = gameManager.star3limit;
        thisPlayInfoStored.time = gameManager.time;
        return thisPlayInfoStored;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void WritePlayinfos()
    {
        // Overwrites the file with indented XML encoded as Unicode, holding one p element per
        // stored record in list order.
        using (XmlWriter writer = XmlWriter.Create(filename, new XmlWriterSettings { NewLineOnAttributes = true, Indent = true, Encoding = Encoding.Unicode }))
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("ps");
            foreach (PlayInfoStored st in storedPlayInfos)
            {
                writer.WriteStartElement("p");
                st.Write(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
    }
}

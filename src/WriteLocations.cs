/*
 * Setting writeLocations, for example in the inspector, makes the next Update create paikat.xml in
 * UTF-32 and call WriteLocation once per stick in gameManager.sticks with the stick's _ID and
 * transform.
 */
using System.Text;
using System.Xml;
using UnityEngine;

public class WriteLocations : MonoBehaviour
{

    public bool writeLocations = false;

    public GameManager gameManager;

    void Start()
    {
        
    }

    void Update()
    {
        if (writeLocations)
        {
            // Cleared before writing so the file is produced once per request and not every frame.
            writeLocations = false;
            using (XmlTextWriter w = new XmlTextWriter("paikat.xml", Encoding.UTF32))
            {
                w.WriteStartDocument();
                w.WriteStartElement("locations");

                foreach (Stick s in gameManager.sticks)
                {
                    WriteLocation(w, s._ID, s.transform);
                }


                w.WriteEndDocument();
            }
        }
    }


    void WriteLocation(XmlWriter w, string id, Transform t)
    {
        w.WriteStartElement("stick");
        w.WriteAttributeString("id", id);
        w.WriteAttributeString("x", t.position.x.ToString());
        w.WriteAttributeString("y", t.position.y.ToString());
        w.WriteEndElement();
    }


}

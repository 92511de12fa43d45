/*
 * Downloads an XML document at startup and collects the text of the nodes under the first node's
 * first child into content by position. It shows the info canvas when the listed version is newer
 * or when entry 2 isn't "1". The canvas starts shifted right by xOffset, and Update slides it back
 * by moveSpeed per frame. Entries 8 to 10, when they are web URLs, replace the MainMenu links on
 * this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class LoadXML : MonoBehaviour {

 public Canvas cvs_Info;
 public UnityEngine.UI.Text txt_Title, txt_Copy;

 private Vector2 cvsStartPos;

 // 1. Create an instance of the XmlDocument class.
 private XmlDocument xml = new XmlDocument();
 public List<string> content = new List<string>();

 public float version = 0.1f, moveSpeed = 1.0f, xOffset = 300;
 public string xmlUrl = "http://www.studio.example/extradata/update.xml";

 IEnumerator Start() {
  cvsStartPos = cvs_Info.transform.position;
  cvs_Info.transform.position = new Vector2(cvs_Info.transform.position.x+xOffset,cvs_Info.transform.position.y);

  // 2. Load the XML file, without holding up the frames; a failed download is logged.
  WWW www = new WWW(xmlUrl);
  yield return www;
  if(www.error != null) {
   Debug.LogError(www.error);
   yield break;
  }
  XmlReaderSettings readerSettings = new XmlReaderSettings();
  // DTD processing is refused while the downloaded text is parsed.
  readerSettings.ProhibitDtd = true;
  using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(www.text), readerSettings)) {
   xml.Load(reader);
  }

  if(xml != null) {
   readXML();
  }
 }
 void readXML() {
  // 3. Get access to the root element using the firstChild property.
  XmlNode TDbambi = xml.FirstChild.ChildNodes[0];

  foreach( XmlNode node in TDbambi.ChildNodes ) {
   // Only nodes whose first child is text are kept, so a skipped node shifts every later index.
   if(node.FirstChild.NodeType == XmlNodeType.Text) {
    content.Add(node.InnerText);
   }
  }

  if(content.Count > 0) {
   // Invariant culture, so the version parses with a dot decimal separator whatever the device
   // locale.
   if(float.Parse(content[1], System.Globalization.CultureInfo.InvariantCulture) > version) {
    useXML();
   } else {
    if(content[2] != "1") {
     useXML();
    }
   }

   if(content.Count > 10) {
    MainMenu mainM = this.transform.GetComponent<MainMenu>();
    for(int i = 0; i < 3; i++) {
     if(isWebUrl(content[8+i])) {
      mainM.urls[i] = content[8+i];
     }
    }
   }
  }

 }
 void useXML() {
  // Entries used by position: 3 is the font size, 5 the title, 6 the body text.
  txt_Copy.fontSize = int.Parse(content[3]);
  txt_Title.text = content[5];
  txt_Copy.text = content[6];
  cvs_Info.gameObject.SetActive(true);
  cvs_Info.enabled = true;
 }
 public void openLink() {
  if(isWebUrl(content[7])) {
   Application.OpenURL(content[7]);
  }
 }
 private static bool isWebUrl(string url) {
  System.Uri uri;
  // Only absolute http or https addresses pass.
  return System.Uri.TryCreate(url, System.UriKind.Absolute, out uri)
   && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
 }

 // Update is called once per frame
 void Update () {
  if(cvs_Info.enabled) {
   if(cvs_Info.transform.position.x > cvsStartPos.x) {
    cvs_Info.transform.position = new Vector2(cvs_Info.transform.position.x-moveSpeed,cvs_Info.transform.position.y);
   }
  }
 }
}

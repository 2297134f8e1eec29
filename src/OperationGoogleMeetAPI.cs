/*
 * Builds a Google Meet space-creation request from the serializable classes below and posts it as
 * JSON, logging either the error or the response body. RequeteGoogleMeet nests ConfigGoogleMeet
 * and ActiveConference so that JsonUtility writes them as nested objects, and nothing is read back
 * from the reply. creationSalleVisio only sends anything when run through StartCoroutine.
 */
using System.Security.Policy;
using System.Xml.Schema;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Android;
using System;


[System.Serializable]
public class RequeteGoogleMeet {
    public ConfigGoogleMeet config;
    public string name = "";
    public string meetingUri = "";
    public string meetingCode = "";
    public ActiveConference activeConference = new ActiveConference();
}

[System.Serializable]
public class ActiveConference {
    public string conferenceRecord = "";
}

[System.Serializable]
public class ConfigGoogleMeet {
    public AccessType accessType = AccessType.OPEN;
    public EntryPointAccess entryPointAccess = EntryPointAccess.ALL;
}

public class OperationGoogleMeetAPI : MonoBehaviour {    

    void Start(){ }

    void Update() { }

    public IEnumerator creationSalleVisio() {
        

        RequeteGoogleMeet requete = new RequeteGoogleMeet();        

        // A fresh request is serialized whole, so the body holds empty name, meetingUri,
        // meetingCode and conferenceRecord strings beside the config.
        string sendData = JsonUtility.ToJson(requete);
        

        using (UnityWebRequest webRequest = new UnityWebRequest("https://meet.googleapis.com/v2/spaces", "POST")) {
            byte[] bodyRaw = new UTF8Encoding().GetBytes(sendData);

            webRequest.uploadHandler = new UploadHandlerRaw(bodyRaw);
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Content-Type", "application/json");
            webRequest.SetRequestHeader("Authorization", "Bearer YOUR_ACCESS_TOKEN");
            webRequest.SetRequestHeader("client_id", "YOUR_CLIENT_ID");
            webRequest.SetRequestHeader("client_secret", "YOUR_CLIENT_SECRET");
            // Suspends the coroutine until a reply or failure arrives; the using block then
            // disposes the request.
            yield return webRequest.SendWebRequest();

            if (webRequest.isNetworkError || webRequest.isHttpError) {
                Debug.Log("Error: " + webRequest.error);
                Debug.Log("Response: " + webRequest.downloadHandler.text);
            }
            else {
                Debug.Log("requete ok !");
                Debug.Log("Reponse : " + webRequest.downloadHandler.text);                
            }
        }
    }
}

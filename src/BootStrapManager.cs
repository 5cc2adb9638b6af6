/*
 * Runs the game's startup: on first launch it records a bonus flag, picks the tk2d sprite
 * resolution from screen height, then after a two-second delay loads global settings before
 * initialising Facebook and opening the title screen. LoadGlobalVariables first waits on
 * TestConnection through the shared checkingConnection and thereIsConnection flags. It then reads
 * settings from a downloaded JSON file, an encrypted cached copy, or bundled defaults. delayStart
 * polls globalDataLoaded each frame, so Init runs only after LoadGlobalVariables has finished.
 * Downloaded settings also fill SceneLoader's special event fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using MiniJSON;

public class BootStrapManager : MonoBehaviour {

	/// <summary>
	/// Copied into appStoreVersion when there is no connection.
	/// </summary>
	public static float buildVersionNumber = 1.6f;

	public GameObject audioInitPrefab;

	private string fileName;
	private string expPath;

	public string SoundbankURL_iOS;
	public string SoundbankURL_Windows;
	
	public UILabel percentLabel;
	public UITexture BGTexture;

	private float appStoreVersion;

	/// <summary>
	/// Event names accepted for SceneLoader.gekkoEventOn; any other trimmed value from the settings
	/// turns the event off.
	/// </summary>
	public List<string> supportedEventNames;

	private bool globalDataLoaded;
    private bool checkingConnection;
    private bool thereIsConnection;

void Start () {
        // Runs once per install: a save file already present when this key is first missing sets
        // BetaBonus to 1, otherwise 0.
        if (!PlayerPrefs.HasKey("FirstTimeRunning"))
        {
            string saveFilePathCompletePath = Application.persistentDataPath + "/" + DataLogManager.SaveFileName;

            if (File.Exists(saveFilePathCompletePath))
            {
                PlayerPrefs.SetInt("BetaBonus", 1);
            }
            else
            {
                PlayerPrefs.SetInt("BetaBonus", 0);
            }

            PlayerPrefs.SetInt("FirstTimeRunning", 1);
            PlayerPrefs.Save();
        }

        // Screens at least 1536 pixels tall use the 2x sprite collections, so a 2048x1536 display
        // gets 2x and a 1920x1080 one gets 1x.
        if (Screen.height >= 1536)
        {
            tk2dSystem.CurrentPlatform = "2x";
            SceneLoader.isHD = true;
        }
        else
        {
            tk2dSystem.CurrentPlatform = "1x";
            SceneLoader.isHD = false;
        }
        StartCoroutine(delayStart());
    }

    /// <summary>
    /// Stops delayStart, LoadGlobalVariables and TestConnection if the object is destroyed
    /// mid-load.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
    }

	private void Init()
	{
        // BeginGame runs right after FB.Init is called rather than from OnFBInitComplete, so the
        // scene load does not wait for Facebook.
        FB.Init(OnFBInitComplete, OnHideUnity, string.Empty);
        BeginGame();
	}

	//Give system some time to initilized properly after bootstrap is loaded
	private IEnumerator delayStart(){
		yield return new WaitForSeconds(2.0f);

        // Started by name; it sets globalDataLoaded only at its very end, which the loop below
        // polls once per frame.
        StartCoroutine("LoadGlobalVariables");

        while (!globalDataLoaded)
        {
            yield return null;
        }

        Init();
	}

	private void BeginGame() {
        if (audioInitPrefab)
        {
            audioInitPrefab.SetActive(true);
        }

        if (PlayerPrefs.GetInt("FinishedTutorial") == 1)
        {
            Application.LoadLevel("titlescreen");
        }
        else
        {
            Application.LoadLevel("titlescreen");
        }
        
        Chartboost.CBBinding.init();
	}
	
	public IEnumerator LoadGlobalVariables(){
        string serializedString = string.Empty;
		float version = 0.0f;
        // Set before TestConnection starts so the wait loop below cannot pass before the test has
        // run; TestConnection clears it on every exit.
        checkingConnection = true;
        StartCoroutine("TestConnection");

        while (checkingConnection)
        {
            yield return null;
        }

        Debug.Log("Connection? " + thereIsConnection);
        globalDataLoaded = false;
        Dictionary<string, string> elements;

        // Offline, the cached file is preferred over the bundled resource, and the SceneLoader
        // event fields are left as they were.
        if (!thereIsConnection)
        {
            if (!CheckIfFileExists(Application.persistentDataPath + "/globalvars.sav"))
            {

                Debug.Log("no data found. Loading default variables");
                serializedString = (Resources.Load("globalvars") as TextAsset).text;
            }
            else
            {
                Debug.Log("data found");
                serializedString = LoadFromFile("globalvars.sav");
            }

            elements = JSONHelper.ConvertStringToDict(serializedString);
            appStoreVersion = buildVersionNumber;
        }else
        {
            string url = string.Empty;

            if (BuildInfo.isReleaseBuild)
            {
                Debug.Log("Bootstrap is release");
                url = "https://cdn.globalvars.example/globalvars.txt";
            }
            else
            {
                Debug.Log("Bootstrap is NOT release");
                url = "https://dev.globalvars.example/globalvars.txt";
            }

            WWW www = new WWW(url);

            yield return www;

            serializedString = www.data;

            //Setup global variables. Look here for everything set in the global vars.
            elements = www.error == null ? JSONHelper.ConvertStringToDict(serializedString) : new Dictionary<string, string>();

            // A failed download, or one without a parseable "version", reads as version 0, which is
            // never newer: the cached copy is read below, or the bundled defaults are used when there
            // is none.
            if (!elements.ContainsKey("version") || !float.TryParse(elements["version"], out version))
            {
                serializedString = (Resources.Load("globalvars") as TextAsset).text;
                elements = JSONHelper.ConvertStringToDict(serializedString);
            }

            if (elements.ContainsKey("AppStoreVersion"))
            {
                // Read from the downloaded or bundled fallback data before the cache check, so it
                // is kept even when elements is later replaced by the cached copy.
                appStoreVersion = float.Parse(elements["AppStoreVersion"]);
            }

            //Check to see if we need to download a new version of global variables
            Debug.Log("Global Var Version: " + version);
            // The cache is rewritten when missing or when the downloaded version is newer than the
            // stored one, and GetFloat gives 0 when none is stored. For example, downloaded 3
            // against stored 2 saves the new text and stores 3, while 2 against 2 discards the
            // download and reads the cache.
            if (!CheckIfFileExists(Application.persistentDataPath + "/globalvars.sav") || version > PlayerPrefs.GetFloat("version"))
            {

                Debug.Log("newer data found");

                //While we are here... save this new info to a file.
                StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/globalvars.sav");

                // Encrypted with the same passphrase LoadFromFile uses to decrypt.
                sw.Write(StringCipher.Encrypt(serializedString, "CIPHER_PASSPHRASE_PLACEHOLDER"));
                sw.Flush();
                sw.Close();
                PlayerPrefs.SetFloat("version", version);
                PlayerPrefs.Save();
            }
            else
            {

                Debug.Log("NO new data found");
                serializedString = LoadFromFile("globalvars.sav");
                elements = JSONHelper.ConvertStringToDict(serializedString);
            }

            if (elements.ContainsKey("CurrentSpecialEvent"))
            {
                SceneLoader.currentSpecialEvent = elements["CurrentSpecialEvent"];
            }

            if (elements.ContainsKey("GekkoEventOn"))
            {
                SceneLoader.gekkoEventOn = elements["GekkoEventOn"];
            }
            else
            {
                SceneLoader.gekkoEventOn = "no";
            }

            if (elements.ContainsKey("GekkoEventEndDate"))
            {
                // An unparseable date leaves DateTime.MinValue, which gives a negative span below
                // and turns the event off.
                DateTime.TryParse(elements["GekkoEventEndDate"], out SceneLoader.gekkoEventEndDate);

                Debug.Log(SceneLoader.gekkoEventEndDate);

                TimeSpan span = SceneLoader.gekkoEventEndDate.Subtract(DateTime.Now);
                if (span.TotalSeconds <= 0)
                {
                    SceneLoader.gekkoEventOn = "no";
                }
            }

            // The trimmed name must match a supported entry exactly; on a match the value stays as
            // stored, untrimmed.
            if (SceneLoader.gekkoEventOn.Trim() != "no")
            {
                bool found = false;
                for (int x = 0; x < supportedEventNames.Count; x++)
                {
                    if (supportedEventNames[x] == SceneLoader.gekkoEventOn.Trim())
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    SceneLoader.gekkoEventOn = "no";
                }
            }
        }

		// Reached on both the online and offline paths; delayStart waits for this before calling
		// Init.
		globalDataLoaded = true;
	}

    /// <summary>
    /// Clears checkingConnection on every exit, with thereIsConnection true only if the ping
    /// finishes within maxTime.
    /// </summary>
    public IEnumerator TestConnection()
    {
        checkingConnection = true;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            thereIsConnection = false;
            checkingConnection = false;
            Debug.Log("NetworkReachability: Not reachable");
            yield break;
        }  

        float timeTaken = 0;
        float maxTime = 2.0f;

        while (true)
        {
            // Only one ping is made, since every path through the outer loop ends with yield
            // break.
            Ping testPing = new Ping("74.125.224.72");
            timeTaken = 0;

            while (!testPing.isDone)
            {
                // Counts frame time, so the two-second limit is measured in game time between
                // frames.
                timeTaken += Time.deltaTime;
                if (timeTaken > maxTime)
                {
                    thereIsConnection = false;
                    checkingConnection = false;
                    yield break;
                }
                yield return null;
            }

            if (timeTaken <= maxTime)
            {
                thereIsConnection = true;
                checkingConnection = false;
            }
            yield break;
        }
    }

    public bool CheckIfFileExists(string path)
    {
        FileInfo fileToCheck = new FileInfo(path);
        if (fileToCheck == null || !fileToCheck.Exists)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Resolves path under persistentDataPath and returns null when no file is there; encrypted
    /// contents are decrypted with the passphrase used when saving.
    /// </summary>
    public string LoadFromFile(string path, bool encrypted)
    {
        string filePath = Application.persistentDataPath + "/" + path;
        Debug.Log(filePath);
        if (File.Exists(filePath))
        {
            StreamReader sr = new StreamReader(filePath);
            string serializedString = sr.ReadToEnd();
            sr.Close();
            if (encrypted)
            {
                return StringCipher.Decrypt(serializedString, "CIPHER_PASSPHRASE_PLACEHOLDER");
            }
            else
            {
                Debug.Log("Unencrypted string loaded");
                return serializedString;
            }
        }
        return null;
    }
    /// <summary>
    /// Defaults to encrypted, matching how the cache is written.
    /// </summary>
    public string LoadFromFile(string path)
    {
        return LoadFromFile(path, true);
    }

    private void FacebookCallback(FBResult result)
    {
	    Debug.Log( "Preparing to show FB result" );
	    Debug.Log( result.Text );
    }

    void OnHideUnity(bool hide)
    {
        // Do Nothing
    }

    void OnFBInitComplete()
    {
        Debug.Log("FB initialized? " + (FB.FacebookImpl != null));

        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

        // Publishes the install once; the flag set afterwards makes later launches skip it.
        if (!PlayerPrefs.HasKey("FBAttribution") || PlayerPrefs.GetInt("FBAttribution") == 0)
        {
            Debug.Log("Publishing install");
            FB.PublishInstall(FacebookCallback);
            PlayerPrefs.SetInt("FBAttribution", 1);
        }
    }

	/// <summary>
	/// Downloads a file into expPath/platformPath/fileName, creating the folder first, then calls
	/// BeginGame whether or not the download failed.
	/// </summary>
	private IEnumerator saveData(string downloadURL, string platformPath) {
		
        Debug.Log(downloadURL);
        WWW www = new WWW(downloadURL);
				
        percentLabel.text = "Downloading...";
		
        yield return www;

        if(www == null)
        {
            Debug.Log("The url is null");
        }

        if (www.error != null) {
		} else {
            
            if (!Directory.Exists(expPath + "/" + platformPath))
                Directory.CreateDirectory(expPath + "/" + platformPath + "/");
			
			byte[] fileBytes = www.bytes;
			File.WriteAllBytes(expPath + "/" + platformPath + "/" + fileName, fileBytes);
		}

        BeginGame();
	}
	
}

/*
 * Lets each on-screen button rebind one action of one player, stored in a static Buttons array
 * shared by every instance. Awake loads the array from UserDat.xml or builds four empty players.
 * Start shows the current key's name in the child Text named "Nombre Tecla". setKey listens for
 * the next key press and stores it, Guardar writes the whole array back, and getControl reloads
 * from disk before returning a player's bindings.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class ConfigTeclas : MonoBehaviour {
    
    public int NumberPlayer;    
    public int intKey;
    KeyCode _key;    
    Text t_tecla;    
    /// <summary>
    /// Shared by all buttons: true means no button is waiting for a key.
    /// </summary>
    static bool _isAssign;
    static Buttons[] control = null;
    static string _path;
    
    
    private void Awake()
    {
        // No button listens when the screen opens, even one left listening when it last closed.
        _isAssign = true;
        Cargar();
    }

    void Start () {

        _key = control[NumberPlayer].getIntKey(intKey);
        foreach (Text a in GetComponentsInChildren<Text>())
        {
            if (a.name == "Nombre Tecla")
            {
                t_tecla = a;
                break;
            }
        }
        t_tecla.text = Enum.GetName(typeof(KeyCode), _key);        
	}
	
	public void setKey()
    {        
        StartCoroutine(AsignarBoton());
    }

    IEnumerator AsignarBoton()
    {        
        // After 0.1 s the frame of the click that called setKey has passed, so GetKeyDown no
        // longer reports that press and it is not taken as the new binding.
        yield return new WaitForSeconds(0.1f);
        // Toggled rather than set: if another button is already listening, its false becomes true,
        // so both loops end without assigning anything.
        _isAssign = !_isAssign;
        while (!_isAssign)
        {
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
            {
                // KeyCode values from 331 to 349 inclusive are never accepted as a binding.
                if ((int)k < 331 || (int)k > 349)
                {
                    if (Input.GetKeyDown(k))
                    {
                        t_tecla.text = Enum.GetName(typeof(KeyCode), k);
                        control[NumberPlayer].setIntKey(intKey, k);
                        _isAssign = true;
                        break;
                    }
                }
            }

            yield return 1;            
        }
    }
    
    /// <summary>
    /// Maps an action index to the tag of the axis-name buttons and writes the name to that
    /// player's matching button; other indexes leave the tag empty, and any exception is swallowed.
    /// </summary>
    static void AxisButton(int x,int number,string axis)
    {        
        string t=string.Empty;
        
        switch (x)
        {
            case 0:t = "ConfigH2";
                break;
            case 1:
                t = "ConfigH2";
                break;
            case 2:
                t = "ConfigV2";
                break;
            case 3:
                t = "ConfigV2";
                break;            
            case 5:
                t = "ConfigH1";
                break;
            case 6:
                t = "ConfigH1";
                break;
        }

        try
        {
            GameObject[] tags = GameObject.FindGameObjectsWithTag(t);

            foreach (GameObject a in tags)
            {
                if (a.GetComponent<ConfigTeclas>().NumberPlayer == number)
                {
                    a.GetComponent<ConfigTeclas>().setNombTecla(axis);
                }

            }
        }
        catch (Exception)
        {            
        }

    }

    public void setNombTecla(string s)
    {
        t_tecla.text = s;
    }

    /// <summary>
    /// Android uses persistentDataPath. Windows editor, Windows player and WebGL use dataPath. Any
    /// other platform uses persistentDataPath too.
    /// </summary>
    static string GetPath(string fileName)
    {

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return Application.persistentDataPath + "/" + fileName;

            case RuntimePlatform.WindowsEditor:
                return Application.dataPath + "/" + fileName;

            case RuntimePlatform.WindowsPlayer:
                return Application.dataPath + "/" + fileName;

            case RuntimePlatform.WebGLPlayer:
                return Application.dataPath + "/" + fileName;

            default:
                return Application.persistentDataPath + "/" + fileName;

        }
    }

    static void Cargar()
    {
        _path = GetPath("UserDat.xml");
        
        if (File.Exists(_path))
        {            
            XmlSerializer s = new XmlSerializer(typeof(Buttons[]));
            XmlTextReader r = new XmlTextReader(_path);
            // With no resolver the reader does not fetch external resources referenced by the
            // file.
            r.XmlResolver = null;
            control = (Buttons[])s.Deserialize(r);
            r.Close();
        }
        else
        {
            control = new Buttons[4];
            for (int i = 0; i < control.Length; i++)
            {
                control[i] = new Buttons();
            }
        }
    }

    public static void Guardar()
    {
        _path = GetPath("UserDat.xml");
        XmlSerializer s = new XmlSerializer(typeof(Buttons[]));
        
        // Truncate empties an existing file so a shorter array leaves no old bytes behind; Create
        // makes a new one.
        var stream = File.Exists(_path) ? File.Open(_path, FileMode.Truncate, FileAccess.Write) : File.Open(_path, FileMode.Create, FileAccess.Write);
        
        s.Serialize(stream, control);
        stream.Close();
        
    }

    public static Buttons getControl(int NumberPlayer)
    {
        // Reloading replaces the static array, so bindings changed but not yet saved with Guardar
        // are lost here.
        Cargar();
        return control[NumberPlayer];
    }
}

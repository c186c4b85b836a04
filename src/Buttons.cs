/*
 * Holds one player's key bindings as public fields with a parameterless constructor, the shape
 * XmlSerializer needs to save and load an array of them. Indexes 0 to 7 pick an action both when
 * setting and when reading a KeyCode. A second setter stores an axis name by the same indexes.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Buttons
{
    public KeyCode k_fireup;
    public KeyCode k_fireleft;
    public KeyCode k_fireright;
    public KeyCode k_firedown;
    public KeyCode k_shoot;
    public KeyCode k_jump;
    public KeyCode k_left;
    public KeyCode k_right;

    public string h1;
    public string h2;
    public string v2;

    /// <summary>
    /// Every binding starts as KeyCode.None and every axis name as empty, which is what each player
    /// gets when no saved file exists.
    /// </summary>
    public Buttons()
    {
        k_fireup=KeyCode.None;
        k_fireleft = KeyCode.None;
        k_fireright = KeyCode.None;
        k_firedown = KeyCode.None;
        k_shoot = KeyCode.None;
        k_jump = KeyCode.None;
        k_left = KeyCode.None;
        k_right = KeyCode.None;
        h1 = string.Empty;
        h2 = string.Empty;
        v2 = string.Empty;
        
    }

    public void setIntKey(int x, KeyCode k)
    {
        
        switch(x)
        {
            case 0:k_fireright = k;
                break;
            case 1:k_fireleft = k;
                break;
            case 2:k_fireup = k;
                break;
            case 3:k_firedown = k;
                break;
            case 4:k_shoot= k;
                break;
            case 5: k_right= k;
                break;
            case 6:k_left= k;
                break;
            case 7:k_jump= k;
                break;

        }

    }
    /// <summary>
    /// Uses the same indexes as setIntKey, from 0 for fire right to 7 for jump; any other index
    /// returns KeyCode.None.
    /// </summary>
    public KeyCode getIntKey(int x)    
    {
        switch (x)
        {
            case 0:return k_fireright;
            case 1: return k_fireleft;
            case 2: return k_fireup;
            case 3: return k_firedown;
            case 4: return k_shoot;
            case 5: return k_right;
            case 6: return k_left;
            case 7: return k_jump;
        }
        return KeyCode.None;
    }

    /// <summary>
    /// Pairs of action indexes share one axis name: 0 and 1 set h2, 2 and 3 set v2, 5 and 6 set h1,
    /// and 4, 7 or any other index change nothing.
    /// </summary>
    public void setIntKey(int x, string s)
    {

        switch (x)
        {
            case 0:h2 = s;
                break;
            case 1:h2 = s;
                break;
            case 2:v2 = s;
                break;
            case 3:v2 = s;
                break;
            case 5:h1 = s;
                break;
            case 6:h1 = s;
                break;
            

        }

    }

}

/*
 * Starts at the splash scene and then reads standard input until it ends, one command per line.
 * The first word picks click, press or wait, and a trailing number gives seconds. The engine is
 * advanced by whole 1/60 s frames before Pantalla prints the active scene, the time and one line
 * per object in Engine.objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the game from typed commands, one a line: click NAME, press KEY... [SECONDS], wait SECONDS.
// After each command it prints the screen as text.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Escenas.Registrar();
SceneManager.LoadScene(0);
// LoadScene only marks the index; the scene is built at the end of this frame.
Engine.Frame();
Pantalla();

string linea;
while ((linea = Console.ReadLine()) != null)
{
    string[] palabras = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (palabras.Length == 0) continue;
    string resto = linea.Trim().Substring(palabras[0].Length).Trim();
    // True only if the last word is a number, so a bare wait falls to the default case.
    bool conTiempo = float.TryParse(palabras[^1], out float segundos);
    switch (palabras[0])
    {
        case "click":
            if (Escenas.Botones.TryGetValue(resto, out Action click))
            {
                click();
                // The click's frame, then the one that shows its result.
                Engine.Run(2f / 60f);
            }
            else Console.WriteLine("unknown button: " + resto);
            break;
        case "press":
            var teclas = new List<KeyCode>();
            // Skips the command word and, if present, the seconds: press A D 2 holds A and D for
            // 120 frames.
            foreach (string nombre in palabras.Skip(1).Take(palabras.Length - (conTiempo ? 2 : 1)))
            {
                // IsDefined drops numbers that parse but name no key.
                if (Enum.TryParse(nombre, out KeyCode k) && Enum.IsDefined(k)) teclas.Add(k);
                else Console.WriteLine("unknown key: " + nombre);
            }
            Input.Hold(teclas.ToArray());
            // Run rounds to whole frames, so 0.5 is 30 frames and anything under 1/120 s is none.
            Engine.Run(conTiempo ? segundos : 1f / 60f);
            Input.Release();
            break;
        case "wait" when conTiempo:
            Engine.Run(segundos);
            break;
        default:
            Console.WriteLine("unknown command: " + linea.Trim());
            break;
    }
    Pantalla();
}

static void Pantalla()
{
    Console.WriteLine($"-- scene {SceneManager.GetActiveScene().buildIndex}, time {Time.time:0.00}");
    foreach (GameObject go in Engine.objects)
    {
        Transform padre = go.transform.parent;
        string s = (padre != null ? padre.name + "/" : "") + go.name + " " + (Vector2)go.transform.position;
        if (go.GetComponent<Rigidbody2D>() is Rigidbody2D rb) s += " velocity " + rb.velocity;
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr) s += sr.enabled ? " shown" : " hidden";
        if (go.GetComponent<Text>() is Text t) s += " \"" + t.text + "\"";
        if (go.GetComponent<AudioSource>() is AudioSource a && a.plays > 0) s += " played " + a.plays;
        Console.WriteLine(s);
    }
}

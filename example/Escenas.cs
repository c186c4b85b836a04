/*
 * Registrar hands SceneManager.builders one builder per build index, and the engine runs it when a
 * requested scene loads, after destroying the objects not kept. Each builder makes GameObjects
 * through Objeto, whose constructor adds them to Engine.objects. It then attaches the scripts,
 * links their fields and fills Botones, which the command loop and the tests call by name in place
 * of real clicks. The game scene's floor and shot templates are taken back out of Engine.objects,
 * so they are not updated, found by tag or checked for triggers, and live only in the fields that
 * hold them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds each scene's objects in code and sets the fields that the engine would
/// fill from the scene files. Scenes by build index: 0 splash, 1 main menu, 2 game, 3 options.
/// </summary>
public static class Escenas
{
    /// <summary>
    /// Layer of what can be stood on: Suelo and Piso take it as their layer, and the astronauts
    /// take it as the mask bit 1 &lt;&lt; 8 = 256, so both uses must change together.
    /// </summary>
    public const int CapaSuelo = 8;

    /// <summary>What a click on each button of the current scene does, by the button's name.</summary>
    public static readonly Dictionary<string, Action> Botones = new Dictionary<string, Action>();

    /// <summary>
    /// The array's positions are the build indices, so its order must stay splash, menu, game,
    /// options; calling this again only overwrites the four entries.
    /// </summary>
    public static void Registrar()
    {
        Action[] escenas = { Splash, Menu, Juego, Opciones };
        for (int i = 0; i < escenas.Length; i++)
        {
            // A copy per pass: without it the lambda would capture the shared i, which is 4 by the
            // time a scene loads.
            Action construir = escenas[i];
            SceneManager.builders[i] = () => { Botones.Clear(); construir(); };
        }
    }

    static GameObject Objeto(string nombre, float x = 0f, float y = 0f, Transform padre = null)
    {
        var go = new GameObject(nombre);
        go.transform.position = new Vector2(x, y);
        go.transform.parent = padre;
        return go;
    }

    /// <summary>
    /// An empty object: only its name, as the key in Botones, makes it a button, and a second
    /// button of the same name replaces the first one's action.
    /// </summary>
    static void Boton(string nombre, Action click, Transform padre = null)
    {
        Objeto(nombre, 0f, 0f, padre);
        Botones[nombre] = click;
    }

    public static void Splash()
    {
        Objeto("Inicio").AddComponent<Inicio>();
    }

    public static void Menu()
    {
        var menu = Objeto("Menu").AddComponent<GUIMenuPrincipal>();
        Boton("Comenzar", menu.Comenzar, menu.transform);
        Boton("Opciones", () => menu.CargarEscenas(3), menu.transform);
        var musica = Objeto("Musica").AddComponent<MusicaDeFondo>();
        musica.Audio = musica.gameObject.AddComponent<AudioSource>();
        // Plays on awake, as set in the scene.
        musica.Audio.Play();
    }

    public static void Juego()
    {
        Objeto("Camara").AddComponent<Camera>();

        // Prefabs are kept out of the scene.
        var suelo = Objeto("Suelo");
        suelo.tag = "Suelo";
        suelo.layer = CapaSuelo;
        suelo.AddComponent<SpriteRenderer>().bounds.size = new Vector2(2f, 0.5f);
        suelo.AddComponent<Collider2D>().size = new Vector2(2f, 0.5f);
        suelo.AddComponent<Suelo>();
        Engine.objects.Remove(suelo);

        var disparo = Objeto("Disparo");
        disparo.tag = "Disparo";
        disparo.AddComponent<SpriteRenderer>();
        disparo.AddComponent<Animator>();
        var colision = disparo.AddComponent<Collider2D>();
        colision.size = new Vector2(0.5f, 0.5f);
        // A trigger, so the engine reports its overlaps, since it checks only pairs in which one
        // collider is a trigger.
        colision.isTrigger = true;
        disparo.AddComponent<Disparo>().Speed = 6f;
        Engine.objects.Remove(disparo);

        var creador = Objeto("CreadorObstaculos").AddComponent<CreadorObstaculos>();
        creador.Suelos = new[] { suelo };
        creador.MinSuelo = 2;
        creador.MaxSuelo = 5;
        creador.radio = 2f;

        var piso = Objeto("Piso", 0f, -4.5f);
        piso.layer = CapaSuelo;
        // A 20 by 1 box centred at y -4.5, so its top edge is at y -4, where each GroundCheck
        // sits.
        piso.AddComponent<Collider2D>().size = new Vector2(20f, 1f);

        for (int i = 0; i < 4; i++)
        {
            // Gives x -2.25, -0.75, 0.75 and 2.25, 1.5 apart around the centre.
            float x = -2.25f + 1.5f * i;
            var go = Objeto("Astronauta " + i, x, -3.5f);
            go.tag = "Player";
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<Animator>();
            go.AddComponent<Collider2D>();
            var astronauta = go.AddComponent<Astronauta>();
            astronauta.LmskGround = 1 << CapaSuelo;
            astronauta.JumpForce = 500f;
            astronauta.GroundCheck = Objeto("GroundCheck", x, -4f, go.transform).transform;
            var input = go.AddComponent<InputAstronauta>();
            input.NumberPlayer = i;
            input.g_Disparo = disparo;
            input.SaltoAS = Objeto("SaltoAS", x, -3.5f, go.transform).AddComponent<AudioSource>();
            input.DisparoAS = Objeto("DisparoAS", x, -3.5f, go.transform).AddComponent<AudioSource>();
        }
    }

    public static void Opciones()
    {
        for (int jugador = 0; jugador < 4; jugador++)
            for (int tecla = 0; tecla < 8; tecla++)
            {
                // 32 objects in a grid, with x the slot and y minus the player; the name is also
                // the key in Botones.
                var go = Objeto("Tecla" + jugador + "." + tecla, tecla, -jugador);
                var config = go.AddComponent<ConfigTeclas>();
                config.NumberPlayer = jugador;
                config.intKey = tecla;
                Objeto("Nombre Tecla", tecla, -jugador, go.transform).AddComponent<Text>();
                Botones[go.name] = config.setKey;
            }
        Boton("Volver", Objeto("Menu").AddComponent<GUIMenuPrincipal>().VolverOpciones);
    }
}

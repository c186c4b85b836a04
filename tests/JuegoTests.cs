/*
 * xUnit tests that play the scenes through the static engine and the names in Escenas.Botones. The
 * constructor runs before each test: it empties a temporary folder, points Application.dataPath at
 * it so the bindings file lands there, and registers the builders again. Abrir then resets the
 * engine and loads one scene. Guardadas seeds the bindings file before a scene loads, Click and
 * Pulsar stand for a mouse click and held keys, and the asserts read positions, velocities, labels
 * and play counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one class, so no test runs beside another.
public class JuegoTests
{
    static readonly string Carpeta = Path.Combine(Path.GetTempPath(), "juego-tests");
    static readonly string Archivo = Path.Combine(Carpeta, "UserDat.xml");

    public JuegoTests()
    {
        // Deleting the folder drops any bindings file an earlier test left.
        if (Directory.Exists(Carpeta)) Directory.Delete(Carpeta, true);
        Directory.CreateDirectory(Carpeta);
        Application.dataPath = Carpeta;
        Application.platform = RuntimePlatform.WindowsPlayer;
        Escenas.Registrar();
    }

    static void Abrir(int escena)
    {
        // Reset also destroys objects kept across loads and sets the time back to zero.
        Engine.Reset();
        SceneManager.LoadScene(escena);
        // The frame that loads the scene, then its first frame.
        Engine.Run(2f / 60f);
    }

    static void Click(string boton)
    {
        Escenas.Botones[boton]();
        // One frame: a scene requested by the click loads at the end of it, so Escena already
        // reads the new index.
        Engine.Frame();
    }

    /// <summary>
    /// Keys not held before read as down only in the first frame; Run(0.05f) is 3 frames.
    /// </summary>
    static void Pulsar(float segundos, params KeyCode[] teclas)
    {
        Input.Hold(teclas);
        Engine.Run(segundos);
        Input.Release();
    }

    static int Escena => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// Single throws unless exactly one object has the name.
    /// </summary>
    static GameObject Objeto(string nombre) => Engine.objects.Single(o => o.name == nombre);

    static string Etiqueta(string boton) => Objeto(boton).transform.GetComponentsInChildren<Text>().Single().text;

    static Vector2 Velocidad(int jugador) => Objeto("Astronauta " + jugador).GetComponent<Rigidbody2D>().velocity;

    // Writes bindings as the options screen would have saved them.
    static void Guardadas(params (int jugador, int slot, KeyCode tecla)[] teclas)
    {
        // Always four Buttons, one per player; slots not given stay as a new Buttons has them, and
        // File.Create overwrites the earlier file.
        var control = Enumerable.Range(0, 4).Select(_ => new Buttons()).ToArray();
        foreach (var t in teclas) control[t.jugador].setIntKey(t.slot, t.tecla);
        using var stream = File.Create(Archivo);
        new XmlSerializer(typeof(Buttons[])).Serialize(stream, control);
    }

    [Fact]
    public void SplashLoadsTheMenuAfterTwoSeconds()
    {
        Abrir(0);
        // Abrir ran 2 frames; 117 more reach 119/60 ≈ 1.98 s, still the splash, and 6 more reach
        // 125/60 ≈ 2.08 s, past two seconds.
        Engine.Run(1.95f);
        Assert.Equal(0, Escena);
        Engine.Run(0.1f);
        Assert.Equal(1, Escena);
    }

    [Fact]
    public void MenuOpensOptionsAndGameAndVolverSaves()
    {
        Abrir(1);
        Click("Opciones");
        Assert.Equal(3, Escena);
        Click("Volver");
        Assert.True(File.Exists(Archivo));
        Assert.Equal(1, Escena);
        Click("Comenzar");
        Assert.Equal(2, Escena);
    }

    [Fact]
    public void MusicIsNeverDoubled()
    {
        Abrir(1);
        var primera = Engine.objects.Single(o => o.GetComponent<MusicaDeFondo>() != null);
        Click("Opciones");
        Click("Volver");
        // Assert.Same checks identity: the first music object survives the trip to options and
        // back.
        Assert.Same(primera, Engine.objects.Single(o => o.GetComponent<MusicaDeFondo>() != null));
    }

    [Fact]
    public void FirstClickRebindsWithTheNextPlainKey()
    {
        Guardadas((1, 5, KeyCode.D));
        Abrir(3);
        Assert.Equal("D", Etiqueta("Tecla1.5"));
        // Left while listening: the screen opens again with no button listening.
        Click("Tecla1.5");
        Engine.Run(0.2f);
        Click("Volver");
        Click("Opciones");

        Click("Tecla1.5");
        Engine.Run(0.2f);
        // The joystick button leaves the label at D; slot 5 is k_right.
        Pulsar(0.05f, KeyCode.JoystickButton5);
        Assert.Equal("D", Etiqueta("Tecla1.5"));
        Pulsar(0.05f, KeyCode.K);
        Assert.Equal("K", Etiqueta("Tecla1.5"));
        ConfigTeclas.Guardar();
        Assert.Equal(KeyCode.K, ConfigTeclas.getControl(1).k_right);
    }

    [Fact]
    public void SecondClickWhileListeningCancels()
    {
        Abrir(3);
        Click("Tecla0.0");
        Engine.Run(0.2f);
        Click("Tecla0.1");
        Engine.Run(0.2f);
        Pulsar(0.05f, KeyCode.K);
        // After the second click, K binds neither slot, and both labels keep the None they had
        // with no saved file.
        Assert.Equal("None", Etiqueta("Tecla0.0"));
        Assert.Equal("None", Etiqueta("Tecla0.1"));
    }

    [Fact]
    public void BindingsAreStoredAndReadBack()
    {
        Assert.All(Enumerable.Range(0, 4), j =>
            Assert.All(Enumerable.Range(0, 8), s => Assert.Equal(KeyCode.None, ConfigTeclas.getControl(j).getIntKey(s))));

        ConfigTeclas.getControl(2).setIntKey(7, KeyCode.RightControl);
        ConfigTeclas.Guardar();
        // A shorter document over the old file must still read back.
        ConfigTeclas.getControl(2).setIntKey(7, KeyCode.A);
        ConfigTeclas.Guardar();
        // Slot 7 is k_jump, as ButtonsSlotsAndAxisNames maps it.
        Assert.Equal(KeyCode.A, ConfigTeclas.getControl(2).k_jump);

        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = Path.Combine(Carpeta, "android");
        Directory.CreateDirectory(Application.persistentDataPath);
        // On Android the file is expected under persistentDataPath instead.
        ConfigTeclas.Guardar();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "UserDat.xml")));
    }

    [Fact]
    public void BoundKeysRunTurnAndJump()
    {
        // Player 0's right, left and jump go to the arrows through slots 5, 6 and 7.
        Guardadas((0, 5, KeyCode.RightArrow), (0, 6, KeyCode.LeftArrow), (0, 7, KeyCode.UpArrow));
        Abrir(2);
        foreach (var suelo in GameObject.FindGameObjectsWithTag("Suelo"))
            suelo.transform.position = new Vector2(50f, 50f);
        Transform astronauta = Objeto("Astronauta 0").transform;

        Pulsar(0.1f, KeyCode.LeftArrow);
        Assert.Equal(-10f, Velocidad(0).x);
        Assert.True(astronauta.localScale.x < 0f);
        Pulsar(0.1f, KeyCode.RightArrow);
        Assert.Equal(10f, Velocidad(0).x);
        Assert.True(astronauta.localScale.x > 0f);

        Pulsar(0.1f, KeyCode.UpArrow);
        Assert.Equal(10f, Velocidad(0).y);
        // The up arrow reads as down only in the first of the 6 held frames, and exactly one play
        // is expected.
        Assert.Equal(1, Objeto("Astronauta 0").GetComponent<InputAstronauta>().SaltoAS.plays);
        Objeto("Piso").tag = "Player";
        Pulsar(0.1f, KeyCode.UpArrow);
        Assert.Equal(10f, Velocidad(0).y);
    }

    [Fact]
    public void ShotFliesTwoUnitsTheWayThePlayerFaces()
    {
        Guardadas((1, 4, KeyCode.Space), (1, 6, KeyCode.LeftArrow));
        Abrir(2);
        // Player 1 stands at x -0.75 and turns left first.
        Pulsar(0.05f, KeyCode.LeftArrow);
        var salida = new StringWriter();
        Console.SetOut(salida);
        Pulsar(0.1f, KeyCode.Space);
        Transform disparo = Objeto("Disparo 1").transform;
        float x = disparo.position.x;
        Assert.InRange(x, -2.75f, -0.75f);
        Assert.True(disparo.GetComponent<SpriteRenderer>().enabled);

        Pulsar(0.05f, KeyCode.Space);
        Assert.True(disparo.position.x < x);
        // Exactly one line is printed over both presses: two units left of -0.75 is -2.75, at the
        // player's height of -3.5.
        Assert.Equal("(-2.75, -3.5)" + Environment.NewLine, salida.ToString());
        Engine.Run(0.5f);
        Assert.Equal(new Vector2(100f, 100f), (Vector2)disparo.position);
        Assert.False(disparo.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void NeighboursShotStunsAndPushesButOwnShotDoesNothing()
    {
        Guardadas((0, 4, KeyCode.Space), (1, 5, KeyCode.RightArrow));
        Abrir(2);
        // Player 0 at x -2.25 fires right toward player 1 at -0.75 while player 1 runs right;
        // after 18 frames player 1 must be faster than its running speed of 10, and player 0 must
        // stay still.
        Input.Hold(KeyCode.RightArrow, KeyCode.Space);
        Engine.Run(0.3f);
        float empuje = Velocidad(1).x;
        Assert.True(empuje > 10f);
        Assert.Equal(new Vector2(0f, 0f), Velocidad(0));

        Input.Release();
        Input.Hold(KeyCode.RightArrow);
        Engine.Run(1.5f);
        // The push lasts through 1.5 s and is gone 0.5 s later.
        Assert.Equal(empuje, Velocidad(1).x);
        Engine.Run(0.5f);
        Assert.Equal(10f, Velocidad(1).x);
    }

    [Fact]
    public void PlatformsSpawnFallAndComeBackFromTheTop()
    {
        Abrir(2);
        Camera cam = Camera.main;
        // With the camera at the origin, size 5 and aspect 16/9: arriba = 5 × 1.5 = 7.5, abajo =
        // -5 + 0.5 = -4.5, and izquierda = -8.89 + 2 ≈ -6.89.
        float arriba = cam.ViewportToWorldPoint(new Vector3(0.5f, 1f, 0f)).y * 1.5f;
        float abajo = cam.ViewportToWorldPoint(new Vector3(0.5f, 0f, 0f)).y + 0.5f;
        float izquierda = cam.ViewportToWorldPoint(new Vector3(0f, 0.5f, 0f)).x + 2f;
        var suelos = GameObject.FindGameObjectsWithTag("Suelo");
        Assert.InRange(suelos.Length, 2, 4);
        Assert.All(suelos, s => Assert.InRange(s.transform.position.x, izquierda, -izquierda));
        Assert.All(suelos, s => Assert.InRange(s.transform.position.y, abajo, arriba));

        float[] alturas = suelos.Select(s => s.transform.position.y).ToArray();
        // The floors must not move through t ≈ 4.93 s (296 frames) and must all have dropped by t
        // ≈ 5.13 s.
        Engine.Run(4.9f);
        Assert.Equal(alturas, suelos.Select(s => s.transform.position.y));
        Engine.Run(0.2f);
        Assert.All(suelos, s => Assert.True(s.transform.position.y < alturas[Array.IndexOf(suelos, s)]));

        // Up to 12000 frames, 200 s, until a floor sits at exactly 7.5; the comparison is exact
        // float equality.
        for (int n = 0; n < 12000 && !suelos.Any(s => s.transform.position.y == arriba); n++)
            Engine.Frame();
        GameObject vuelto = suelos.Single(s => s.transform.position.y == arriba);
        Assert.True(vuelto.GetComponent<SpriteRenderer>().enabled);
        Assert.Empty(CreadorObstaculos.Basurero);
        Assert.Equal(suelos.Length, GameObject.FindGameObjectsWithTag("Suelo").Length);
    }

    [Fact]
    public void ButtonsSlotsAndAxisNames()
    {
        var b = new Buttons();
        KeyCode[] teclas = { KeyCode.A, KeyCode.B, KeyCode.C, KeyCode.D, KeyCode.E, KeyCode.F, KeyCode.G, KeyCode.H };
        for (int s = 0; s < 8; s++) b.setIntKey(s, teclas[s]);
        Assert.Equal(teclas, Enumerable.Range(0, 8).Select(b.getIntKey));
        // Slots 0 to 7 are fireright, fireleft, fireup, firedown, shoot, right, left and jump.
        Assert.Equal(new[] { KeyCode.C, KeyCode.B, KeyCode.A, KeyCode.D, KeyCode.E, KeyCode.H, KeyCode.G, KeyCode.F },
            new[] { b.k_fireup, b.k_fireleft, b.k_fireright, b.k_firedown, b.k_shoot, b.k_jump, b.k_left, b.k_right });
        // Slot 8 is out of range: setting it changes nothing and reading it gives None.
        b.setIntKey(8, KeyCode.Z);
        Assert.Equal(KeyCode.None, b.getIntKey(8));
        Assert.Equal(teclas, Enumerable.Range(0, 8).Select(b.getIntKey));

        string[] ejes = { "x0", "x1", "y2", "y3", "s4", "h5", "h6", "s7" };
        for (int s = 0; s < 8; s++) b.setIntKey(s, ejes[s]);
        // The string overload fills axis names: h1 from slot 6, h2 from slot 1 and v2 from slot 3.
        Assert.Equal(("h6", "x1", "y3"), (b.h1, b.h2, b.v2));
    }

    [Fact]
    public void DetectPressedKeySkipsJoystickButtonsOneToNineteen()
    {
        Engine.Reset();
        Input.Hold(KeyCode.JoystickButton5);
        Engine.Frame();
        Assert.Equal(KeyCode.None, InputAstronauta.detectPressedKeyOrButton());
        // JoystickButton5 is still held, so in this frame only JoystickButton0 reads as down.
        Input.Hold(KeyCode.JoystickButton0);
        Engine.Frame();
        Assert.Equal(KeyCode.JoystickButton0, InputAstronauta.detectPressedKeyOrButton());
    }
}
